/*
 * Shows list items as rows of fixed-width text cells. A data item splits its value on tab
 * characters into cell texts, and a visual item lays out one light element per cell in a
 * horizontal stack, then copies the cell texts into them when it syncs with its data. The visual
 * item must be built with as many cells as its data items have values.
 */
using System;
using System.Windows.Forms;
using Telerik.WinControls.UI;
using System.Drawing;

namespace GuiTemplates
{
    public class FormattedListViewDataItem : RadListDataItem
    {
        private string[] cellValues;
        private string name;

        /// <summary>
        /// Cell values are separated by a '&lt;tab&gt;' character.
        /// </summary>
        public FormattedListViewDataItem(string text, string value)
            : base(text, value)
        {
            // Example: value "a\tb\tc" gives three cells "a", "b" and "c", while text stays the
            // name that ToString returns.
            this.cellValues = value.Split('\t');
            this.name = text;
        }

        /// <summary>
        /// This overload leaves cellValues null, so a visual item cannot fill its cells from such
        /// an item.
        /// </summary>
        public FormattedListViewDataItem(string text)
            : base(text)
        {
            this.name = text;
        }

        public string[] CellValues { get { return cellValues; } }

        public override string ToString()
        {
            return name;
        }
    }

    public class FormattedListViewVisualItem : RadListVisualItem
    {
        private LightVisualElement[] cellElements;
        private int[] cellSpacing;
        private StackLayoutElement stackLayout;

        /// <summary>
        /// size fixes the number of cells; cellSpacing gives cell widths in pixels by index. The
        /// array is assigned before CreateChildElements runs because that method builds cells only
        /// when it exists.
        /// </summary>
        public FormattedListViewVisualItem(int size, int[] cellSpacing = null)
        {
            this.cellElements = new LightVisualElement[size];
            this.cellSpacing = cellSpacing;
            CreateChildElements();
        }

        protected override Type ThemeEffectiveType
        {
            get
            {
                return typeof(RadListVisualItem);
            }
        }

        protected override void CreateChildElements()
        {
            base.CreateChildElements();
            if (cellElements != null && cellElements.Length > 0)
            {
                // Removes the children the base call created, so the stack of cells is the item's
                // only content.
                this.Children.Clear();
                this.stackLayout = new StackLayoutElement();
                this.stackLayout.Orientation = Orientation.Horizontal;
                // Mouse input goes to the item rather than the stack, so clicking a row still acts
                // on the list item.
                this.stackLayout.ShouldHandleMouseInput = false;
                this.stackLayout.NotifyParentOnMouseInput = true;

                for (int i = 0; i < cellElements.Length; i++)
                {
                    cellElements[i] = new LightVisualElement();
                    cellElements[i].StretchHorizontally = false;
                    // Cells without a width get 200; example: size 3 with cellSpacing {100, 50}
                    // gives widths 100, 50 and 200.
                    int width = 200;
                    if (cellSpacing != null && i < cellSpacing.Length)
                    {
                        width = cellSpacing[i];
                    }
                    cellElements[i].MinSize = new Size(width, 20);
                    cellElements[i].TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
                    stackLayout.Children.Add(cellElements[i]);
                }
                // add the StackLayoutElement as child element to the item
                this.Children.Add(this.stackLayout);
            }
        }

        protected override void SynchronizeProperties()
        {
            base.SynchronizeProperties();
            // Clears the item's own text so it does not show alongside the cells.
            this.Text = "";
            FormattedListViewDataItem data = (FormattedListViewDataItem)this.Data;
            for (int i = 0; i < cellElements.Length; i++)
            {
                // Cell i takes CellValues[i], so the data item needs at least as many values as
                // there are cells.
                cellElements[i].Text = data.CellValues[i];
            }
        }
    }
}

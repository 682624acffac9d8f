/*
 * Visual list items that show a ListDataItemWithLinkLabel as a name label and a clickable link
 * label side by side in a dock panel. CreateChildElements builds this layout, with the link on the
 * left in the base class or on the right in the subclass. SynchronizeProperties then copies text,
 * color and font from the bound data item. Clicking the link calls the data item's OnLinkClick, so
 * Data must be a ListDataItemWithLinkLabel or the cast throws. The cursor becomes a hand while
 * over the link.
 */
using System;
using Telerik.WinControls.UI;
using System.Windows.Forms;
using System.Drawing;
using Telerik.WinControls.Layouts;

namespace GuiTemplates
{
    public class ListVisualItemWithLinkLabelRight : ListVisualItemWithLinkLabelLeft
    {
        protected override bool isLinkLabelLeft()
        {
            return false;
        }
    }

    public class ListVisualItemWithLinkLabelLeft : RadListVisualItem
    {
        protected override void CreateChildElements()
        {
            base.CreateChildElements();

            var maxPanel = new DockLayoutPanel();
            this.linkLabel = this.getLine2Control();

            namelabel.NotifyParentOnMouseInput = true;
            linkLabel.NotifyParentOnMouseInput = true;

            linkLabel.MouseEnter += linkLabel_MouseEnter;
            linkLabel.MouseLeave += linkLabel_MouseLeave;

            maxPanel.NotifyParentOnMouseInput = true;

            // In the left layout both labels dock left, so the link label, added first, sits at
            // the far left and the stretched name label follows it.
            if (isLinkLabelLeft())
            {
                namelabel.StretchHorizontally = true;

                DockLayoutPanel.SetDock(linkLabel, Dock.Left);
                DockLayoutPanel.SetDock(namelabel, Dock.Left);

                maxPanel.Children.Add(linkLabel);
                maxPanel.Children.Add(namelabel);
            }
            else
            {
                linkLabel.StretchHorizontally = true;
                linkLabel.AutoSize = true;

                DockLayoutPanel.SetDock(linkLabel, Dock.Right);
                DockLayoutPanel.SetDock(namelabel, Dock.Left);

                linkLabel.TextAlignment = System.Drawing.ContentAlignment.MiddleRight;


                maxPanel.Children.Add(linkLabel);
                maxPanel.Children.Add(namelabel);     
            }

            this.Children.Add(maxPanel);
        }

        /// <summary>
        /// Read once while the child elements are built; the Right subclass returns false.
        /// </summary>
        protected virtual bool isLinkLabelLeft()
        {
            return true;
        }

        void linkLabel_MouseLeave(object sender, EventArgs e)
        {
            this.linkLabel.ElementTree.Control.Cursor = Cursors.Default;
        }

        void linkLabel_MouseEnter(object sender, EventArgs e)
        {
            this.linkLabel.ElementTree.Control.Cursor = Cursors.Hand;
        }


        /// <summary>
        /// Overridable factory for the link label, which is bold monospace and wired so a click
        /// forwards to the data item.
        /// </summary>
        protected virtual RadLabelElement getLine2Control()
        {
            RadLabelElement linklabel = new RadLabelElement();

            linklabel.ForeColor = Color.Black;
            linklabel.NotifyParentOnMouseInput = false;
            linklabel.CaptureOnMouseDown = true;
            linklabel.Font = new Font(FontFamily.GenericMonospace.Name, linklabel.Font.Size, FontStyle.Bold);
            linklabel.Click += linkLabel_Click;
            linklabel.TextAlignment = System.Drawing.ContentAlignment.TopLeft;

            return linklabel;
        }

        private RadLabelElement namelabel = new RadLabelElement();

        public RadLabelElement linkLabel = new RadLabelElement();

        void linkLabel_Click(object sender, EventArgs e)
        {
            ((ListDataItemWithLinkLabel)this.Data).OnLinkClick();
        }


        /// <summary>
        /// Clears the item's own Text so only the two child labels show content, then takes both
        /// lines, the link color and the link font from the bound data item.
        /// </summary>
        protected override void SynchronizeProperties()
        {
            base.SynchronizeProperties();

            this.Text = "";

            ListDataItemWithLinkLabel value = (ListDataItemWithLinkLabel)(this.Data);

            this.namelabel.Text = value.getFirstLine();
            this.linkLabel.Text = value.getLinkText();
            this.linkLabel.ForeColor = value.getLinkColor();
            this.linkLabel.Font = value.getLinkFont();
        }


        /// <summary>
        /// Reports RadListVisualItem so this item is styled like a plain list item.
        /// </summary>
        protected override Type ThemeEffectiveType
        {
            get
            {
                return typeof(RadListVisualItem);
            }
        }

    }
}

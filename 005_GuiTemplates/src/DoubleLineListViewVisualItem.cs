/*
 * Draws a list view item as a horizontal row: an element at least 25 by 38 on the left, then a
 * vertical panel with the first-line label above a smaller gray second-line label.
 * SynchronizeProperties reads both lines from the bound DoubleLineListViewDataItem each time the
 * item is synchronized. Subclasses can replace the second line's element by overriding
 * getLine2Control.
 */
using System;
using Telerik.WinControls.Layouts;
using Telerik.WinControls.UI;

namespace GuiTemplates
{
    public class DoubleLineListViewVisualItem : Telerik.WinControls.UI.SimpleListViewVisualItem
    {

        private RadLabelElement firstLineLabel;
        private Telerik.WinControls.RadElement secondLineLabel;

        private LightVisualElement contentElement;
        private StackLayoutPanel stackLayout;
        private StackLayoutPanel labelsPanel;

        protected override void CreateChildElements()
        {
            base.CreateChildElements();

            this.stackLayout = new Telerik.WinControls.Layouts.StackLayoutPanel();
            this.stackLayout.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.stackLayout.EqualChildrenWidth = false;
            this.stackLayout.EqualChildrenHeight = true;
            // Children skip mouse handling and pass it to their parent, so clicks anywhere on the
            // row reach the visual item itself.
            this.stackLayout.ShouldHandleMouseInput = false;
            this.stackLayout.NotifyParentOnMouseInput = true;

            this.contentElement = new LightVisualElement();
            this.contentElement.StretchHorizontally = false;
            this.contentElement.MinSize = new System.Drawing.Size(25, 38);
            this.contentElement.ShouldHandleMouseInput = false;
            this.contentElement.NotifyParentOnMouseInput = true;
            this.stackLayout.Children.Add(this.contentElement);

            this.labelsPanel = new Telerik.WinControls.Layouts.StackLayoutPanel();
            this.labelsPanel.Orientation = System.Windows.Forms.Orientation.Vertical;
            this.labelsPanel.StretchVertically = false;
            this.labelsPanel.ShouldHandleMouseInput = false;
            this.labelsPanel.Alignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.labelsPanel.NotifyParentOnMouseInput = true;
            this.labelsPanel.EqualChildrenWidth = true;
            this.labelsPanel.EqualChildrenHeight = true;

            this.firstLineLabel = new Telerik.WinControls.UI.RadLabelElement();
            firstLineLabel.TextAlignment = System.Drawing.ContentAlignment.BottomLeft;
            this.firstLineLabel.ShouldHandleMouseInput = false;
            this.firstLineLabel.NotifyParentOnMouseInput = true;

            this.labelsPanel.Children.Add(this.firstLineLabel);

            // Must run after firstLineLabel is created, because the default getLine2Control reads
            // firstLineLabel.Font; calling it earlier throws NullReferenceException.
            secondLineLabel = getLine2Control();
            this.labelsPanel.Children.Add(this.secondLineLabel);
            this.stackLayout.Children.Add(this.labelsPanel);


            this.Children.Add(this.stackLayout);

        }

        /// <summary>
        /// Override point for the second line; the result is added to the labels panel as is, but
        /// only a RadLabelElement gets text in SynchronizeProperties, so any other element keeps
        /// whatever content it sets itself.
        /// </summary>
        protected virtual Telerik.WinControls.RadElement getLine2Control()
        {
            Telerik.WinControls.UI.RadLabelElement rv = new Telerik.WinControls.UI.RadLabelElement();
            rv.Font = new System.Drawing.Font(this.firstLineLabel.Font.FontFamily, 7);
            rv.ForeColor = System.Drawing.Color.Gray;
            rv.ShouldHandleMouseInput = false;
            rv.NotifyParentOnMouseInput = true;
            rv.TextAlignment = System.Drawing.ContentAlignment.TopLeft;
            return rv;
        }

        protected override void SynchronizeProperties()
        {
            base.SynchronizeProperties();
            // Blanks the item's own text set by the base call, so the content comes only from the
            // two labels.
            this.Text = "";
            // Throws InvalidCastException when the bound item is not a DoubleLineListViewDataItem.
            DoubleLineListViewDataItem data = (DoubleLineListViewDataItem)Data;

            this.firstLineLabel.Text = data.getFirstLine();
            if (this.secondLineLabel is RadLabelElement)
            {
                ((RadLabelElement)this.secondLineLabel).Text = data.getSecondLine();
            }
        }

        /// <summary>
        /// Reports the base type so themes styled for SimpleListViewVisualItem apply to this
        /// subclass.
        /// </summary>
        protected override Type ThemeEffectiveType
        {
            get
            {
                return typeof(Telerik.WinControls.UI.SimpleListViewVisualItem);
            }
        }
    }
}

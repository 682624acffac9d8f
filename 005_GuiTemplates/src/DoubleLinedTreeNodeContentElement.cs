/*
 * Content element of a tree node that stacks two labels vertically in place of the default
 * content. Synchronize copies the node's text, tooltip and, for a DoubleLineTreeNode, its colours
 * onto the labels. The second line is visible only when the node is a DoubleLineTreeNode with a
 * non-empty Line2. Subclasses reach the labels through the protected fields, which
 * CreateChildElements must fill before Synchronize runs.
 */
using System;

namespace GuiTemplates
{
    public class DoubleLinedTreeNodeContentElement : Telerik.WinControls.UI.TreeNodeContentElement
    {
        protected Telerik.WinControls.UI.StackLayoutElement nodeContentContainer;
        protected Telerik.WinControls.UI.RadLabelElement firstLineElement;
        protected Telerik.WinControls.UI.RadLabelElement secondLineElement;


        protected override Type ThemeEffectiveType
        {
            get
            {
                return typeof(Telerik.WinControls.UI.TreeNodeContentElement);
            }
        }

        /// <summary>
        /// Square-cornered box (radius 0) with a border and a left margin of 5.
        /// </summary>
        protected override void InitializeFields()
        {
            base.InitializeFields();
            this.DrawBorder = true;
            this.NumberOfColors = 2;
            this.Margin = new System.Windows.Forms.Padding(5, 1, 1, 1);
            this.Shape = new Telerik.WinControls.RoundRectShape(0);
            this.StretchHorizontally = true;
        }

        protected override void CreateChildElements()
        {
            // Clears and does not call the base, so the container built here is the only child.
            this.Children.Clear();

            this.nodeContentContainer = new Telerik.WinControls.UI.StackLayoutElement();
            this.nodeContentContainer.Orientation = System.Windows.Forms.Orientation.Vertical;
            this.nodeContentContainer.StretchHorizontally = true;
            this.nodeContentContainer.StretchVertically = false;

            this.firstLineElement = new Telerik.WinControls.UI.RadLabelElement();

            this.firstLineElement.ShouldHandleMouseInput = false;
            this.firstLineElement.NotifyParentOnMouseInput = true;
            this.firstLineElement.StretchVertically = false; 
            this.firstLineElement.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.firstLineElement.TextWrap = false;

            this.nodeContentContainer.Children.Add(this.firstLineElement);

            this.secondLineElement = new Telerik.WinControls.UI.RadLabelElement();
            this.secondLineElement.StretchVertically = false;
            // The second line uses the first line's family at 7 points;
            // DoubleLineLinkContentElement replaces this font.
            this.secondLineElement.Font = new System.Drawing.Font(this.firstLineElement.Font.FontFamily, 7);
            this.secondLineElement.ForeColor = System.Drawing.Color.Gray;
            this.secondLineElement.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.secondLineElement.TextWrap = false;
            // Unlike the first line, the second-line label is not told to skip mouse input, and
            // the link subclass subscribes to its MouseEnter, MouseLeave and Click.
            this.nodeContentContainer.NotifyParentOnMouseInput = true;
            this.nodeContentContainer.Children.Add(this.secondLineElement);

            this.Children.Add(this.nodeContentContainer);
        }

        public Telerik.WinControls.UI.RadLabelElement FirstLineElement
        {
            get
            {
                return this.firstLineElement;
            }
        }

        public Telerik.WinControls.UI.RadLabelElement SecondLineElement
        {
            get
            {
                return this.secondLineElement;
            }
        }

        public override void Synchronize()
        {
       
            DrawFill = false;

            // Empties the element's and container's own text so the node text appears only in the
            // labels; it writes only when one of them is non-empty.
            if (!String.IsNullOrEmpty(this.Text) || !String.IsNullOrEmpty(this.nodeContentContainer.Text))
            {
                this.Text = "";
                this.nodeContentContainer.Text = "";
            }

            var data = NodeElement.Data;

            nodeContentContainer.ToolTipText = data.ToolTipText;
            firstLineElement.ToolTipText = data.ToolTipText;
            secondLineElement.ToolTipText = data.ToolTipText;

            firstLineElement.Text = data.Text;
            // Other node types keep the label's current colour.
            if (data is DoubleLineTreeNode)
                firstLineElement.ForeColor = data.ForeColor;

            // Collapsed takes the second label out of layout, so a single-line node lays out only
            // the first label.
            if (data is DoubleLineTreeNode && !String.IsNullOrEmpty(((DoubleLineTreeNode)data).Line2))
            {
                DoubleLineTreeNode morphedData = (DoubleLineTreeNode)data;
                secondLineElement.Text = morphedData.Line2;
                secondLineElement.ForeColor = morphedData.MinorColor;
                secondLineElement.Visibility = Telerik.WinControls.ElementVisibility.Visible;
            }
            else
            {
                secondLineElement.Visibility = Telerik.WinControls.ElementVisibility.Collapsed;
            }
        }

    }
}

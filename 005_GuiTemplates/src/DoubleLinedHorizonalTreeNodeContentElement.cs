/*
 * Lays out a tree node's two text labels side by side in a horizontal stack. Each label is at
 * least 300 pixels wide and does not wrap, and neither the labels nor the stack stretch, so the
 * node keeps its measured size.
 */
using System.Drawing;
using System.Windows.Forms;
using Telerik.WinControls.Layouts;
using Telerik.WinControls.UI;

namespace GuiTemplates {

    /// <summary>
    /// A custom TreeNodeContentElement. It contains two lines of text and does not stretch in the two directions (not affected by the zoom of the treeview).
    /// </summary>
    public class DoubleLinedHorizonalTreeNodeContentElement : DoubleLinedTreeNodeContentElement {

        protected override void CreateChildElements() {
            // Drops any existing children so the node holds only the stack built here.
            this.Children.Clear();

            this.nodeContentContainer = new StackLayoutElement();
            this.nodeContentContainer.Orientation = Orientation.Horizontal;
            this.nodeContentContainer.StretchHorizontally = false;
            this.nodeContentContainer.StretchVertically = false;

            this.firstLineElement = new RadLabelElement();
            // Keeps the label's default minimum height and raises only the width to 300, so the
            // second label starts at the same offset in nodes whose first text is shorter.
            this.firstLineElement.MinSize = new System.Drawing.Size(300, this.firstLineElement.MinSize.Height);
            this.firstLineElement.ShouldHandleMouseInput = false;
            this.firstLineElement.NotifyParentOnMouseInput = false;
            this.firstLineElement.StretchVertically = false;
            this.firstLineElement.TextAlignment = ContentAlignment.MiddleLeft;
            this.firstLineElement.TextWrap = false;
            this.nodeContentContainer.Children.Add(this.firstLineElement);

            this.secondLineElement = new RadLabelElement();
            this.secondLineElement.MinSize = new System.Drawing.Size(300, this.secondLineElement.MinSize.Height);
            this.secondLineElement.StretchVertically = false;
            this.secondLineElement.TextAlignment = ContentAlignment.MiddleLeft;
            this.secondLineElement.TextWrap = false;
            this.nodeContentContainer.Children.Add(this.secondLineElement);

            this.Children.Add(this.nodeContentContainer);
        }
    }
}

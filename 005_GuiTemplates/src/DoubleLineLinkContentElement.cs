/*
 * Turns the second line of a two-line tree node into a link. It is underlined and recoloured,
 * switches the host control's cursor to a hand while hovered, and on click calls OnLinkClick on
 * the owning DoubleLineLinkTreeNodeElement, which raises LinkClick.
 */
using System;

namespace GuiTemplates
{
    public class DoubleLineLinkContentElement : DoubleLinedTreeNodeContentElement
    {
       
        protected override void CreateChildElements()
        {
            base.CreateChildElements();
            // Replaces the 7-point font the base gives the second line, so the link uses the first
            // line's family and size.
            this.secondLineElement.Font = new System.Drawing.Font(this.firstLineElement.Font, System.Drawing.FontStyle.Underline);
            this.secondLineElement.ForeColor = System.Drawing.Color.FromArgb(46 - 3, 164 - 12, 214 - 2);

            // Removing before adding does nothing when no handler is attached and leaves each
            // handler subscribed once.
            this.secondLineElement.MouseEnter -= this.secondLineElement_MouseEnter;
            this.secondLineElement.MouseLeave -= this.secondLineElement_MouseLeave;
            this.secondLineElement.Click -= this.secondLineElement_Click;

            this.secondLineElement.MouseEnter += this.secondLineElement_MouseEnter;
            this.secondLineElement.MouseLeave += this.secondLineElement_MouseLeave;
            this.secondLineElement.Click += this.secondLineElement_Click;
        }

        /// <summary>
        /// The cast holds because DoubleLineLinkTreeNodeElement creates this content element; under
        /// any other node element it throws InvalidCastException.
        /// </summary>
        private void secondLineElement_Click(object sender, EventArgs e)
        {
            ((DoubleLineLinkTreeNodeElement)this.NodeElement).OnLinkClick();
        }

        private void secondLineElement_MouseLeave(object sender, EventArgs e)
        {
            this.secondLineElement.ElementTree.Control.Cursor = System.Windows.Forms.Cursors.Default;
        }

        private void secondLineElement_MouseEnter(object sender, EventArgs e)
        {
            this.secondLineElement.ElementTree.Control.Cursor = System.Windows.Forms.Cursors.Hand;
        }

    }
}

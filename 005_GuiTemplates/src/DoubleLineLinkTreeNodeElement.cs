/*
 * Tree node element whose content is the link variant; that content calls OnLinkClick, which
 * raises LinkClick only when a handler is attached.
 */
using System;

namespace GuiTemplates
{
    public class DoubleLineLinkTreeNodeElement : DoubleLineTreeNodeElement
    {

        public event EventHandler LinkClick;

        protected override Telerik.WinControls.UI.TreeNodeContentElement CreateContentElement()
        {
            return new DoubleLineLinkContentElement();
        }

        public void OnLinkClick()
        {
            if (LinkClick != null)
                LinkClick(this, new EventArgs());
        }
    }
}

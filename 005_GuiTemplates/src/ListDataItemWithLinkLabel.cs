/*
 * Abstract list data item that supplies a first line and link text for display. Subclasses may
 * override the link's font and color, which default to bold monospace at this item's font size and
 * black. OnLinkClick raises LinkClick for any subscribers.
 */
using System;
using Telerik.WinControls.UI;
using System.Drawing;

namespace GuiTemplates
{
    public abstract class ListDataItemWithLinkLabel : RadListDataItem
    {
        public ListDataItemWithLinkLabel() : base() { }

        public ListDataItemWithLinkLabel(string text) : base(text) { }

        public abstract String getFirstLine();

        public abstract String getLinkText();

        public event EventHandler LinkClick;

        public virtual Font getLinkFont()
        {
            return new Font(FontFamily.GenericMonospace.Name, this.Font.Size, FontStyle.Bold);
        }
        public virtual Color getLinkColor()
        {
            return Color.Black;
        }

        internal void OnLinkClick()
        {
            if (LinkClick != null)
                LinkClick(this, new EventArgs());
        }
    }
}

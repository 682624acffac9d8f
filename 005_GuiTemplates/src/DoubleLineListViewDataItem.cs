/*
 * Base for list view items that supply two text lines; DoubleLineListViewVisualItem casts its Data
 * to this type and shows both lines.
 */
using System;

namespace GuiTemplates
{
    public abstract class DoubleLineListViewDataItem : Telerik.WinControls.UI.ListViewDataItem
    {
        public abstract String getFirstLine();
        public abstract String getSecondLine();

        public DoubleLineListViewDataItem() : base()
        {
        }

        public DoubleLineListViewDataItem(Object value) : base(value)
        {
        }
    }
}

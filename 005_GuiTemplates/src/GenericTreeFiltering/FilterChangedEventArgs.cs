/*
 * Event data that adds no fields or members beyond EventArgs itself.
 */
using System;

namespace GuiTemplates.GenericTreeFiltering
{
    public class FilterChangedEventArgs : EventArgs
    {
        public FilterChangedEventArgs() : base()
        {
        }
    }
}

/*
 * Wraps a PlottingSelectionItem in a checkable context-menu item that remembers its owning
 * PlottingItemCollection. Its label is the given name, or the item's own getName() when no name is
 * passed.
 */
using System;
using Telerik.WinControls.UI;

namespace GuiTemplates
{
    public class ContextSelectionMenuItem : RadMenuItem
    {
        private PlottingSelectionItem plottingItem;
        public readonly PlottingItemCollection ParentCollection;

        public ContextSelectionMenuItem(PlottingSelectionItem selectionItem, PlottingItemCollection parentCollection, string name=null)
        {
            ParentCollection = parentCollection;
            plottingItem = selectionItem;
            // Each click toggles the checked state.
            CheckOnClick = true;
            if(name!=null)
            {
                Text = name;
            }
            else
            {
                Text = selectionItem.getName();
            }
        }

        public PlottingSelectionItem PlottingSelectionItem
        {
            get { return plottingItem; }
        }

        /// <summary>
        /// Reports RadMenuItem as the theme type so this subclass is styled like a plain menu item.
        /// </summary>
        protected override Type ThemeEffectiveType
        {
            get
            {
                return typeof(RadMenuItem);
            }
        }

    }
}

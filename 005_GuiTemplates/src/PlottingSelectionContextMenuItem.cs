/*
 * Ordered collection that wraps each PlottingSelectionItem in a ContextSelectionMenuItem built
 * with this collection and an optional name, then raises ContextMenuItemAdded for the new wrapper.
 * Enumerating yields the wrapped items in insertion order, while internal code reaches the
 * wrappers through Items.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace GuiTemplates
{
    public class ContextMenuItemAddedArgs : EventArgs
    {
        public readonly ContextSelectionMenuItem ContextMenuItem;

        public ContextMenuItemAddedArgs(ContextSelectionMenuItem newItem)
        {
            this.ContextMenuItem = newItem;
        }
    }

    public class PlottingItemCollection : IEnumerable<PlottingSelectionItem>
    {
        public readonly PlottingContext Context;

        public event ContextMenuItemAddedEvent ContextMenuItemAdded;
        public PlottingItemCollection(PlottingContext context)
        {
            this.Context = context;
        }

        List<ContextSelectionMenuItem> items = new List<ContextSelectionMenuItem>();

        /// <summary>
        /// Returns the live list, so adding through it skips the ContextMenuItemAdded event.
        /// </summary>
        internal List<ContextSelectionMenuItem> Items
        {
            get { return items; }
        }

        /// <summary>
        /// No duplicate check: the same item added twice gets two wrappers. The event fires after
        /// the add, so handlers already see the wrapper in Items.
        /// </summary>
        public void AddItem(PlottingSelectionItem item, String name = null)
        {
            ContextSelectionMenuItem newItem = new ContextSelectionMenuItem(item, this, name);
            items.Add(newItem);

            if (this.ContextMenuItemAdded != null)
                this.ContextMenuItemAdded(this, new ContextMenuItemAddedArgs(newItem));
        }

        /// <summary>
        /// Adds without names and raises one event per item.
        /// </summary>
        public void AddRange(IEnumerable<PlottingSelectionItem> items)
        {
            foreach (PlottingSelectionItem item in items)
            {
                this.AddItem(item);
            }
        }


        /// <summary>
        /// Runs lazily, so adding while enumerating makes the list enumerator throw
        /// InvalidOperationException.
        /// </summary>
        public IEnumerator<PlottingSelectionItem> GetEnumerator()
        {
            foreach (ContextSelectionMenuItem item in items)
            {
                yield return item.PlottingSelectionItem;
            }
        }


        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }
}

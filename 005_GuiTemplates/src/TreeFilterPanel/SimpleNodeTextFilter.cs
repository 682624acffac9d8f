/*
 * Filters tree nodes by a fixed, case-insensitive substring given at construction. It matches the
 * node text and, for DoubleLineTreeNode, also its second line.
 */
using System;
using System.Linq;
using Telerik.WinControls.UI;

namespace GuiTemplates.TreeFilterPanel
{
    public class SimpleNodeTextFilter : IFilterMethod
    {
        private string filterValue;

        public SimpleNodeTextFilter(string filterValue)
        {
            this.filterValue = filterValue;
            if(this.filterValue != null)
            {
                this.filterValue = this.filterValue.ToLower();
            }
        }

        public FilterWeight Weight
        {
            get { return FilterWeight.LIGHT;  }
        }

        public bool IsSelected
        {
            // Selected only for a non-blank value, so clear turns the filter off.
            get { return !String.IsNullOrWhiteSpace(this.filterValue); }
        }

        public void clear()
        {
            filterValue = null;
        }

        public virtual bool doesObjectPassFilter(object o)
        {
            // Objects that are not tree nodes fail, and so does any object while the filter is
            // unselected.
            if (o is RadTreeNode && this.IsSelected)
            {
                bool passed = ((RadTreeNode)o).Text.ToLower().Contains(filterValue);

                if(!passed && o is DoubleLineTreeNode)
                {
                    // Checked only when the first text misses; a null second line counts as empty.
                    passed = (((DoubleLineTreeNode)o).Line2 ?? "").ToLower().Contains(filterValue);
                }

                return passed;
            }
            return false;
        }

        /// <summary>
        /// Nothing to read: the value is fixed and already lowercased in the constructor.
        /// </summary>
        public void initFilter()
        {
        }
    }
}

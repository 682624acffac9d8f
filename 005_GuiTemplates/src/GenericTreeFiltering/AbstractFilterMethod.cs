using System;
using System.ComponentModel;
using Telerik.WinControls.UI;

namespace GuiTemplates.GenericTreeFiltering
{
    /// <summary>
    /// A filter method based mostly on simple controls, like dropdown and textBox.
    /// This is the most basic form of a FilterMethod an all of them are supposed to disply checkable items in the filter dropdown list.
    /// That means, whenever the filter in use is <code>Available</code> them its object dislays the checkbox as activated.
    /// </summary>
    public abstract class AbstractFilterMethod: CheckableListItem
    {
        /// <summary>
        /// Gets the UI component beloning to this filter, which is to be displayed beside it to enter the filters parameters.
        /// </summary>
        /// <returns>the filters GUI component</returns>
        public abstract RadPanel getFilterInputForm();

        /// <summary>
        /// Gets whether or not this filter is dealing with the node passed as a parameter.
        /// </summary>
        /// <param name="node">the node to check whether this filter dealing with it</param>
        /// <param name="value">an aditional associated object for the node, which this filter type knows about</param>
        /// <returns>true if the filter type deals with the given node</returns>
        public abstract bool dealsWithThisKindOfNode(RadTreeNode node, object value);

        /// <summary>
        /// Reports whether the filter's input currently holds a value; ReaplyFilter writes the
        /// result into Available.
        /// </summary>
        protected abstract bool checkAvailablity();

        /// <summary>
        /// Gets whether this filtered node should be included or whether it hasn't passed through all of the filters.
        /// </summary>
        /// <param name="node">the node to process</param>
        /// <param name="value">an aditional associated object for the node, which this filter type knows about</param>
        /// <returns>true if the node passed, false otherwize</returns>
        public abstract bool doFilter(RadTreeNode node, object value);

        /// <summary>
        /// Initialize the filter, in order it may use it against nodes.
        /// </summary>
        public abstract void initFilter();


        /// <summary>
        /// Called from the base constructor, so overrides run before the subclass's own field
        /// initializers and constructor body.
        /// </summary>
        protected abstract string getName();

        /// <summary>
        /// Clears the filter parameters.
        /// </summary>
        public abstract void clear();

        /// <summary>
        /// Gets a tooltip description for this filter.
        /// </summary>
        /// <returns>a tooltip text for this filter</returns>
        public abstract String getToolTip();

        /// <summary>
        /// Raised when Available toggles and on every ReaplyFilter call; CustomTreeFilterPanel
        /// forwards it to its own FilterChanged.
        /// </summary>
        public event FilterChangedEventHandler FilterChanged;

        public AbstractFilterMethod()
            : base()
        {
            // Available starts false so a newly built filter shows unchecked and takes no part in
            // filtering until its input has a value.
            this.Name = getName();
            this.Available = false;


            // Checking the item in the dropdown sets Available, which fires PropertyChanged; this
            // routes that change into FilterChanged.
            this.PropertyChanged += AbstractFilterMethod_PropertyChanged;
        }

        void AbstractFilterMethod_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("Available"))
            {
                OnFilterChanged(new FilterChangedEventArgs());
            }
        }

        protected void OnFilterChanged(FilterChangedEventArgs e)
        {
            if (FilterChanged != null)
                FilterChanged.Invoke(this, e);
        }

        public virtual bool showInDropDown()
        {
            return true;
        }

        /// <summary>
        /// By default the walk descends into a node only when this filter does not judge that node,
        /// so children of a judged node are not filtered.
        /// </summary>
        public virtual bool allowGoDeeper(RadTreeNode node, object value)
        {
            return !dealsWithThisKindOfNode(node, value);
        }

        /// <summary>
        /// When true, a node that fails this filter can still be shown if a descendant passes,
        /// because FilterNode does not stop the walk there.
        /// </summary>
        public virtual bool AllowsInclusionIfAtLeastAChildFits()
        {
            return false;
        }
        /// <summary>
        /// If the filter gets modified and still available, then the filter cohosen by this filter will get updated without disabling the filter, which would cost UI time and memory allocations.
        /// </summary>
        protected void ReaplyFilter()
        {
            // Both branches raise FilterChanged and recompute Available. Setting Available to a
            // new value also raises FilterChanged through PropertyChanged, so a listener may be
            // notified twice.
            if (Available)
            {
                OnFilterChanged(new FilterChangedEventArgs());
                // Firing first lets listeners refilter while the filter is still active, so the
                // new input value is applied without unchecking it.
                Available = checkAvailablity();
            }
            else
            {
                // Available is set before firing so listeners see the filter as active as soon as
                // its input first gets a value.
                Available = checkAvailablity();
                OnFilterChanged(new FilterChangedEventArgs());
            }
        }
    }

    
}

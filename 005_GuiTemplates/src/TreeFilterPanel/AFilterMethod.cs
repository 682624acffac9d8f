/*
 * Base for the filter methods shown in the filter panel: it keeps the weight, exposes the item's
 * Available flag as IsSelected, and raises FilterChanged when Available changes or when a subclass
 * calls OnFilterChanged.
 */
using System;
using Telerik.WinControls.UI;

namespace GuiTemplates.TreeFilterPanel
{
    public abstract class AFilterMethod : CheckableListItem, IFilterMethod
    {
        protected FilterWeight weight;

        public abstract bool doesObjectPassFilter(object o);

        public abstract RadPanel getFilterInputForm();

        public abstract void initFilter();

        protected abstract string getName();

        public event FilterChangedEventHandler FilterChanged;

        public abstract void clear();

        public abstract string getToolTip();

        public AFilterMethod(FilterWeight filterWeight) 
        {
            // getName is called from the base constructor, so overrides run before the subclass
            // constructor body and must not depend on fields that body sets.
            this.Name = this.getName();
            // Every filter starts unselected; subclasses set Available from their input.
            this.Available = false;
            this.weight = filterWeight;
            this.PropertyChanged += AbstractFilterMethod_PropertyChanged;
        }

        void AbstractFilterMethod_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("Available"))
            {
                this.OnFilterChanged(new FilterChangedEventArgs());    
            }   
        }

        public bool IsSelected
        {
            get { return base.Available; }
        }

        public FilterWeight Weight
        {
            get { return this.weight; }
        }

        public virtual bool FilterIsShownInUI()
        {
            return true;
        }

        protected void OnFilterChanged(FilterChangedEventArgs e)
        {
            // Does nothing when no handler is attached.
            if (this.FilterChanged != null)
            {
                this.FilterChanged(this, e);                
            }
        }
    }


    public class FilterChangedEventArgs : EventArgs
    {
            public FilterChangedEventArgs() : base()
        { }
    }
}

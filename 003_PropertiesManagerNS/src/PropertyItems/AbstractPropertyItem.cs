using EnvironmentVariables;
using PropertiesManagerNS.GUIElements;
using System;
using System.Windows.Forms;

namespace PropertiesManagerNS.PropertyItems
{
    /// <summary>
    /// Defines the functions each property item has to implement
    /// </summary>
    public abstract class AbstractPropertyItem : IDisposable
    {

        private PropertiesPanel parent;

        protected SoftwareVersionType SOFTWAREVERSION;

        private IComparable sortingKey;
        private string description;

        /// <returns>the name of this control. Usually derived from the property that was associated with it</returns>
        public abstract string getName();

        /// <returns>The control that should be shown in the panel</returns>
        public abstract System.Windows.Forms.Control getControlElement();

        /// <returns>The value of the property</returns>
        public abstract object get();

        /// <returns>indicates whether the associated control should be visible</returns>
        public abstract bool visible(SoftwareVersionType softwareVersion);

        /// <summary>
        /// this function is used to implement important cleanup code (especially unregistering event handlers)
        /// </summary>
        public abstract void Dispose();

        /// <returns>the property associated with this item</returns>
        public abstract IProperty getProperty();

        protected bool editable = true;
        public AbstractPropertyItem(string description, SoftwareVersionType softwareVersion, bool editable, IComparable sortingKey)
        {
            this.description = description;

            // The editable argument is ignored and the flag is always true; read-only display
            // relies on the form being disabled.
            this.editable = true; //editable should always be set to true as we either need to edit the schema or we need to display ot and this is done with the form disabled.

            this.sortingKey = sortingKey;

            this.SOFTWAREVERSION = softwareVersion;
        }

        public void setView(PropertiesPanel parent)
        {
            this.parent = parent;
        }

        /// <summary>
        /// Without a panel set through setView nothing is refreshed.
        /// </summary>
        protected void updateParent()
        {
            if (this.parent != null)
            {
                this.parent.triggerRefresh();
            }
        }

        public string getDescription()
        {
            return description;
        }

        public IComparable getSortingKey()
        {
            return this.sortingKey;
        }

        /// <summary>
        /// By default an item is enabled exactly when it is visible.
        /// </summary>
        public virtual bool enabled(SoftwareVersionType softwareVersion)
        {
            return visible(softwareVersion);
        }

        public override string ToString()
        {
            return getPropertyValueString();
        }

        /// <summary>
        /// Prefers the property's own value string and falls back to the item's value; get must not
        /// return null in that case.
        /// </summary>
        public virtual string getPropertyValueString()
        {
            IProperty p = getProperty();
            if (p != null)
            {
                return p.getValueString();
            }
            return get().ToString();
        }

    }
}

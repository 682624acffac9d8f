using System;
using System.Collections.Generic;
using System.Linq;

namespace PropertiesManagerNS
{
    /// <summary>
    /// Class that represents a purely typed data object
    /// </summary>
    public interface IProperty : IDisposable
    {
        bool isVisible(EnvironmentVariables.SoftwareVersionType version);
        string getName();
        string getDisplayName(object o);
        string getDescription();
        System.IComparable getSortingKey();

        void parse(string code);

        object getBaseObjectForSubPropertiesCollection();

        bool hasSubCollection();

        string getValueString();

        EnvironmentVariables.SoftwareVersionType SoftwareVersion { get; set; }
        
        void clearEventHandler();

        bool Enabled { get; set; }
        bool IsDeprecated { get; }
    }

    /// <summary>
    /// A class holding a typed variable with name, description,
    /// minimum and maximum for production of PropertiesCollections
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public abstract class AProperty<T> : IProperty, IDisposable
    {
        /// <summary>
        /// Written in place of the description when a deprecated property is saved; reading it back
        /// marks the property deprecated again.
        /// </summary>
        public static readonly string DEPRECATEDKEY = "DEPRECATED";

        /// <summary>
        /// Separates the fields of a property's text form; the secondary one separates the items of
        /// a list inside one field.
        /// </summary>
        public const char SEPERATOR = '¦';
        public const char SEPERATORSECONDARY = '¤';

        protected T value;
        protected string name;
        protected string description;
        protected IComparable sortingKey;

        private Dictionary<string, string> displayNameOverride;

        private bool deprecated;

        public abstract void parse(string code);

        #region EventHandling

        /// <summary>
        /// Raised before ValueChanged; it is the only event that clearEventHandler removes.
        /// </summary>
        internal event ValueChangedEventHandler ValueChangedInternal;

        public event ValueChangedEventHandler ValueChanged;
        public event ValueChangingEventHandler ValueChanging;

        #endregion

        /// <summary>
        /// The minimum softwareversion needed
        /// </summary>
        protected EnvironmentVariables.SoftwareVersionType version = EnvironmentVariables.SoftwareVersionType.Undefined;

        private bool wasUsedInLastVersion = true;

        private bool enabled = true;

        public AProperty(T v, string name, string description = null, EnvironmentVariables.SoftwareVersionType version = EnvironmentVariables.SoftwareVersionType.Undefined, IComparable sortingKey = null, bool deprecated = false)
        {
            this.value = v;
            this.name = name;
            this.description = description;
            this.sortingKey = sortingKey;
            this.version = version;
            this.deprecated = deprecated;
            // A property counts as used in the last version unless it is deprecated by flag or by
            // description.
            this.wasUsedInLastVersion = !deprecated;

            // A description equal to the deprecation key deprecates the property even if the flag
            // is false.
            if (this.description != null && this.description.Equals(DEPRECATEDKEY))
            {
                this.deprecated = true;
                this.wasUsedInLastVersion = false;
            }
        }

        /// <summary>
        ///  should only be used when initializing from config file
        /// </summary>
        public string getDescriptionForSerialization()
        {
            if (deprecated)
            {
                return DEPRECATEDKEY;
            }
            else
            {
                return description;
            }
        }

        public bool WasUsedAndValidInLastVersion()
        {
            return wasUsedInLastVersion;
        }

        public bool IsDeprecated { get { return deprecated; } }

        public bool Enabled { get { return enabled; } set { enabled = value; } }

        public EnvironmentVariables.SoftwareVersionType SoftwareVersion { get { return version; } set { version = value; }  }

        /// <summary>
        /// Remove event listeners
        /// </summary>
        public void Dispose()
        {
            ValueChanged = null;
            ValueChangedInternal = null;
            ValueChanging = null;
        }

        /// <summary>
        /// Check if the actual software version fits the minimum version requirements
        /// </summary>
        public virtual bool isVisible(EnvironmentVariables.SoftwareVersionType version)
        {
            // Hidden when the running version is below the required one, or when the property is
            // disabled or deprecated.
            return version >= this.version && enabled && !deprecated;
        }

        protected virtual void OnValueChanging(ValueChangingEventArgs e)
        {
            if(ValueChanging != null)
            {
                ValueChanging(this, e);
            }
        }

        public virtual bool hasSubCollection()
        {
            return false;
        }

        public virtual object getBaseObjectForSubPropertiesCollection()
        {
            return null;
        }

        protected virtual void OnValueChanged(ValueChangedEventArgs e)
        {
            // invoke internal handler first since they made need to change something to the objects before
            // notifying the actual user.
            if (ValueChangedInternal != null)
            {
                ValueChangedInternal(this, e);
            }
            if (ValueChanged != null)
            {
                ValueChanged(this, e);
            }
        }

        /// <summary>
        /// Clear only the event handler added internally
        /// </summary>
        public virtual void clearEventHandler()
        {
            ValueChangedInternal = null;
        }

        /// <summary>
        /// Get the description for this object
        /// </summary>
        public string getDescription()
        {
            return description;
        }

        /// <summary>
        /// Gets the sortingkey if such is set otherwise return the variable name.
        /// </summary>
        public IComparable getSortingKey()
        {
            if (sortingKey != null)
            {
                return sortingKey;
            }
            IComparable plainKey = this.name;
            return plainKey;
        }

        /// <summary>
        /// Gets the value of this variable
        /// </summary>
        public T get()
        {
            return value;
        }

        public virtual string getValueString()
        {
            T value = get();
            if(value == null)
            {
                return "null";
            }
            return value.ToString();
        }

        /// <summary>
        /// Change path used by the UI: raises ValueChanging, stores the value only if nobody
        /// cancelled, and returns false when cancelled.
        /// </summary>
        internal virtual bool setFromUI(T v)
        {
            ValueChangingEventArgs e = new ValueChangingEventArgs(this, this.value, v);

            OnValueChanging(e);

            if (!e.Cancel)
            {
                // An equal value raises no ValueChanged at all.
                if (!object.Equals(this.value, v))
                {
                    this.value = v;

                    OnValueChanged(new ValueChangedEventArgs(this, v));
                }
            }
            else
            {
                // A cancelled change still raises ValueChanged with Cancelled set, so listeners
                // can restore the old value in the UI.
                OnValueChanged(new ValueChangedEventArgs(this, this.value, e.Cancel));
            }

            return !e.Cancel;
        }

        /// <summary>
        /// Sets the value of this variable.
        /// </summary>
        /// <param name="v"></param>
        public virtual void set(T v)
        {
            this.value = v;
        }

        /// <summary>
        /// Just sets the value without executing events
        /// </summary>
        /// <param name="v"></param>
        internal void tmpSet(T v)
        {
            this.value = v;
        }

        /// <summary>
        /// Get the name (of the variable in class code)
        /// </summary>
        public string getName()
        {
            return name;
        }

        /// <summary>
        /// Use normal class to string method
        /// </summary>
        public override string ToString()
        {
            // Throws when the value is null, unlike getValueString.
            return value.ToString();
        }

        public string getDisplayName(object o)
        {
            string input = "";
            if(o != null)
            {
                input = o.ToString();
            }
            string name = null;
            // Overrides are looked up by the value's text, with null looked up as the empty
            // string; a missing entry falls back to doGetDisplayName.
            if (displayNameOverride == null || !displayNameOverride.TryGetValue(input, out name))
            {
                name = doGetDisplayName(o);
            }
            return name;
        }

        protected virtual string doGetDisplayName(object o)
        {
            if (o != null)
            {
                return o.ToString();
            }
            else
            {
                return "";
            }
        }

        public void setDisplayNameOverride(Dictionary<string, string> names)
        {
            this.displayNameOverride = names;
        }

        /// <summary>
        /// Use this to parse SofwareVersionType from string
        /// </summary>
        protected static EnvironmentVariables.SoftwareVersionType parseVersion(string s)
        {
            EnvironmentVariables.SoftwareVersionType version = EnvironmentVariables.SoftwareVersionType.Undefined;
            // Unknown text, or text that fails to parse, yields Undefined.
            if (Enum.TryParse<EnvironmentVariables.SoftwareVersionType>(s, out version))
            {
                return version;
            }
            else
            {
                return EnvironmentVariables.SoftwareVersionType.Undefined;
            }
        }
    }
}

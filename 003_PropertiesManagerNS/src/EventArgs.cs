/*
 * Carry data for the two-step change notification. ValueChangingEventArgs goes to handlers before
 * a change, and any of them can veto it by setting Cancel. ValueChangedEventArgs reports the
 * outcome afterwards, with Cancelled telling whether the change was vetoed.
 */
using EnvironmentVariables;
using System;
using System.Windows.Forms;

namespace PropertiesManagerNS
{
    public class ValueChangedEventArgs : EventArgs
    {
        public object value { get; set; }

        /// <summary>
        /// When true, AProperty.setFromUI fills value with the unchanged old value instead of a new
        /// one.
        /// </summary>
        public readonly bool Cancelled;

        public object PropertyItem { get; set; }

        public ValueChangedEventArgs(object propertyItem, object value, bool cancelled = false)
        {
            this.value = value;
            this.Cancelled = cancelled;
            this.PropertyItem = propertyItem;
        }
    }

    public class ValueChangingEventArgs : EventArgs
    {
        public object oldValue { get; set; }

        public object newValue { get; set; }

        public bool Cancel { get; set; }

        public object PropertyItem { get; set; }

        public ValueChangingEventArgs(object propertyItem, object oldValue, object newValue)
        {
            // Starts false. All handlers share one instance, so a later handler sees an earlier
            // veto and could also overwrite it.
            this.Cancel = false;
            this.oldValue = oldValue;
            this.newValue = newValue;
            this.PropertyItem = propertyItem;
        }
    }
}

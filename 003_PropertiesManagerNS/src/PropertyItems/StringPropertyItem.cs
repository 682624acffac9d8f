/*
 * Edits a StringProperty through a text box. validate returns the text to show: when the item is
 * editable or the software version is Test, text without curly braces is stored through setFromUI,
 * while any other outcome shows the property's current value again.
 */
using System;
using System.Windows.Forms;
using EnvironmentVariables;
using Telerik.WinControls;
using Telerik.WinControls.UI;

namespace PropertiesManagerNS.PropertyItems
{
    class StringPropertyItem : AbstractTextBoxPropertyItem
    {

        StringProperty prop;
        /// <summary>
        /// The box starts with the property's current text.
        /// </summary>
        public StringPropertyItem(ref StringProperty value, SoftwareVersionType softwareVersion,bool editable, IComparable sortingKey)
            : base(value.get().ToString(), value.getDescription(), softwareVersion, editable, sortingKey)
        {
            prop = value;
        }

        public override string validate(string sValue)
        {
            if (prop != null)
            {
                if (editable || SOFTWAREVERSION == SoftwareVersionType.Test)
                {
                    // Text containing '{' or '}' is refused without a message; it falls through to
                    // the final return and the box reverts to the stored value.
                    if (!sValue.Contains("{") && !sValue.Contains("}"))
                    {
                        prop.setFromUI(sValue);
                        return sValue;
                    }
                }
                else
                {
                    Form form = this.getControlElement().FindForm();
                    // Read-only items accept only the unchanged text; anything else shows a
                    // message and reverts.
                    bool okValue = sValue == prop.get();
                    if (!okValue)
                    {
                        RadMessageBox.Show(form, "Schema is not editable!\n" + "Create a new schema instead.", "Permission Denied", MessageBoxButtons.OK, RadMessageIcon.Info);
                    }
                }
            }
            return prop.get();
        }

        public override IProperty getProperty()
        {
            return prop;
        }

        public override object get()
        {
            return prop.get();
        }

        public override bool visible(SoftwareVersionType softwareVersion)
        {
            return prop.isVisible(softwareVersion);
        }


        public override string getName()
        {
            return prop.getName();
        }

        public override void Dispose()
        {
            base.Dispose();
            prop.clearEventHandler();
        }
    }
}

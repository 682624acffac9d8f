/*
 * Edits an IntProperty through a text box. validate returns the text to show: a whole number
 * within the inclusive limits is stored through setFromUI, while non-numeric, fractional,
 * out-of-int-range or out-of-limit text reverts to the current value after a message. Edits are
 * allowed when the item is editable or the software version is Test; otherwise only the current
 * value passes unchanged.
 */
using System;
using System.Windows.Forms;
using EnvironmentVariables;
using Telerik.WinControls;
using Telerik.WinControls.UI;

namespace PropertiesManagerNS.PropertyItems
{
    class IntPropertyItem : AbstractTextBoxPropertyItem
    {
        int? min, max;
        AProperty<int> prop;
        public IntPropertyItem(ref IntProperty value, SoftwareVersionType softwareVersion,bool editable, IComparable sortingKey)
            : base(value.get().ToString(), value.getDescription(), softwareVersion, editable, sortingKey)
        {

            // The limits are read once at construction and not refreshed afterwards.
            min = value.min;

            max = value.max;

            prop = value;
        }

        public override IProperty getProperty()
        {
            return prop;
        }
        public override string validate(string sValue)
        {
            // Without a property the entered text is returned untouched.
            if (prop != null)
            {
                int valTest = -1;
                Form form = this.getControlElement().FindForm();
                if (editable || SOFTWAREVERSION == SoftwareVersionType.Test)
                {
                    // int.TryParse rejects "2.5" and numbers beyond the range of int, both ending
                    // in the "not a valid Integer" message.
                    if (int.TryParse(sValue, out valTest))
                    {
                        // Missing limits do not restrict the value. Example: min 1, no max accepts
                        // 1 and 500 but rejects 0 with the message " >= 1".
                        bool okValue = (min.HasValue && valTest >= min.Value || !min.HasValue) && (max.HasValue && valTest <= max.Value || !max.HasValue);
                        if (okValue)
                        {
                            prop.setFromUI(int.Parse(sValue));
                        }
                        else
                        {
                            String msg = min.HasValue && max.HasValue ? "between " + min.Value + " and " + max.Value : min.HasValue ? " >= " + min.Value : " <= " + max.Value;
                            // The box is reset to the stored value before the message is shown.
                            sValue = prop.get().ToString();
                            RadMessageBox.Show(form, "Value out of Range" + "\nValue must be " + msg, "Parameter Error", MessageBoxButtons.OK, RadMessageIcon.Error);
                            
                        }
                    }
                    else
                    {
                        RadMessageBox.Show(form, "Value is not a valid Integer!", "Parameter Error", MessageBoxButtons.OK, RadMessageIcon.Error);
                        sValue = prop.get().ToString();
                    }
                }
                else
                {
                    // Read-only check by text: "7" matches a stored 7, but "07" does not and is
                    // refused.
                    bool okValue = sValue.Equals(prop.get().ToString());
                    if (!okValue)
                    {
                        sValue = prop.get().ToString();
                        RadMessageBox.Show(form, "Schema is not editable!\n" + "Create a new schema instead.", "Permission Denied", MessageBoxButtons.OK, RadMessageIcon.Info);
                    }
                }
            }

            return sValue;
        }

        public override bool visible(SoftwareVersionType softwareVersion)
        {
            return prop.isVisible(softwareVersion);
        }

        public override object get()
        {
            return prop.get();
        }


        public override string getName()
        {
            return prop.getName();
        }


        public override void Dispose()
        {
            // The base is disposed before the property's handlers are cleared.
            base.Dispose();
            prop.clearEventHandler();
        }
    }
}

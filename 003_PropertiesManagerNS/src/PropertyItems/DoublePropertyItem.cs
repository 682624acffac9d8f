/*
 * Edits a DoubleProperty through a text box. validate returns the text the box should show: an
 * accepted number is written to the property through setFromUI and kept as typed, while anything
 * rejected is replaced by the property's current value after a message box. Edits go through when
 * the item is editable or the software version is Test; otherwise only the unchanged current value
 * passes.
 */
using System;
using System.Windows.Forms;
using EnvironmentVariables;
using Telerik.WinControls;
using Telerik.WinControls.UI;

namespace PropertiesManagerNS.PropertyItems
{
    class DoublePropertyItem : AbstractTextBoxPropertyItem
    {

        double? min, max;
        DoubleProperty prop;

        public DoublePropertyItem(ref DoubleProperty value, SoftwareVersionType softwareVersion,bool editable, IComparable sortingKey)
            : base(value.get().ToString(), value.getDescription(), softwareVersion ,editable, sortingKey)
        {

            // The limits are copied once here, so later changes to the property's min or max do
            // not reach this item.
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
            // With a null prop the text is returned as entered.
            double val = Double.NaN;
            if (prop != null)
            {
                Form form = this.getControlElement().FindForm();
                if (editable || SOFTWAREVERSION == SoftwareVersionType.Test)
                {
                    // The text is parsed here and again by SafeParse below; only the second result
                    // is stored.
                    if (Util.TrySafeParse(sValue, true, out val))
                    {
                        // Both limits are inclusive and a missing limit is unbounded. Example: min
                        // 0, max 10 accepts 10 and rejects 10.5.
                        bool okValue = (min.HasValue && val >= min.Value || !min.HasValue) && (max.HasValue && val <= max.Value || !max.HasValue);
                        if (okValue)
                        {
                            prop.setFromUI(Util.SafeParse(sValue));
                        }
                        else
                        {
                            // Only the limits that are set are named: "between 0 and 10", " >= 0"
                            // or " <= 10". With neither set this branch is never reached.
                            String msg = min.HasValue && max.HasValue ? "between " + min.Value + " and " + max.Value : min.HasValue ? " >= " + min.Value : " <= " + max.Value;
                            RadMessageBox.Show(form, "Value out of Range" + "\nValue must be " + msg, "Parameter Error", MessageBoxButtons.OK, RadMessageIcon.Error);
                            sValue = prop.get().ToString();
                        }
                    }
                    else
                    {
                        RadMessageBox.Show(form, "Value is not a valid decimal number!", "Parameter Error", MessageBoxButtons.OK, RadMessageIcon.Error);
                        sValue = prop.get().ToString();
                    }
                }
                else
                {
                    // The text is compared with the current value's ToString, so any different
                    // spelling of the same number is also refused.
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

        public override string getName()
        {
            return prop.getName();
        }

        public override object get()
        {
            return prop.get();
        }

        public override void Dispose()
        {
            // The base item is disposed first, then the property's event handlers are cleared.
            base.Dispose();
            prop.clearEventHandler();
        }
    }
}

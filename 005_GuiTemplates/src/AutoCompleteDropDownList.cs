/*
 * A drop-down list that suggests items while the user types. A custom suggest helper matches the
 * typed text anywhere in an item, ignoring case, and keeps the list order.
 */
using System;
using System.Windows.Forms;

using Telerik.WinControls;
using Telerik.WinControls.Data;
using Telerik.WinControls.GridView;
using Telerik.WinControls.UI;
using System.Drawing.Imaging;

namespace GuiTemplates
{
    public class AutoCompleteDropDownList : RadDropDownList
    {
        public AutoCompleteDropDownList()
            : base()
        {          
            
            this.CaseSensitive = false;
            this.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
            this.SortStyle = Telerik.WinControls.Enumerations.SortStyle.None;
            this.DropDownListElement.AutoCompleteSuggest = new CustomAutoAppendHelper(this);
            this.FixMultipleMonitorsIssue();
        }

        /// <summary>
        /// Reports the base RadDropDownList class name so Telerik themes style this subclass like a
        /// plain drop-down list.
        /// </summary>
        public override string ThemeClassName
        {
            get
            {
                return "Telerik.WinControls.UI.RadDropDownList";
            }
            set
            {
                base.ThemeClassName = value;
            }
        }

        public class CustomAutoAppendHelper : AutoCompleteSuggestHelper
        {
            public CustomAutoAppendHelper(RadDropDownList dropDown)
                : base(dropDown.DropDownListElement)
            {
            }

            /// <summary>
            /// Case-insensitive substring match: the filter "tor" keeps "Motor" and "Rotor". An
            /// empty filter keeps every item, because every string contains "".
            /// </summary>
            protected override bool DefaultFilter(RadListDataItem item)
            {
                string a = item.Text.ToLower();
                string b = this.Filter.ToLower();
                return a.Contains(b);
            }
        }
    }

}

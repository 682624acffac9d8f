/*
 * Base for filters that pick one option from a drop-down. Index 0 is a fixed "Not Filtered" entry,
 * and any other selection is handed with its item and index to the subclass's checkFilterOption.
 * The drop-down is built lazily and cached by getFilterInputForm, which must run before doFilter
 * or checkAvailablity read it. A selection change re-evaluates availability through ReaplyFilter.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Telerik.WinControls;
using Telerik.WinControls.UI;

namespace GuiTemplates.GenericTreeFiltering.Filtering.AbstractFilter
{
    public abstract class ADropdownFilter: AbstractFilterMethod
    {
        private RadDropDownList filterBox;
        private RadPanel filterPanel;

        protected abstract bool checkFilterOption(RadTreeNode node, Object value, RadListDataItem selectedItem, int itemIndex);
        protected abstract List<RadListDataItem> getFilterOptions();

        public override bool doFilter(RadTreeNode node, Object value)
        {
            if (filterBox.SelectedIndex > 0)//first item = no filtering
            {
                return checkFilterOption(node, value, filterBox.SelectedItem, filterBox.SelectedIndex);
            }

            return true;
        }

        public override RadPanel getFilterInputForm()
        {
            if (filterPanel == null)
            {
                
                RadPanel p = new RadPanel();
                p.SuspendLayout();
                this.filterBox = new RadDropDownList();

                filterBox.DropDownStyle = RadDropDownStyle.DropDownList;

                filterBox.Items.Add(new RadListDataItem("Not Filtered"));

                // Subclass options start at index 1, so the itemIndex given to checkFilterOption
                // is one higher than the position in getFilterOptions; the first option arrives as
                // 1.
                filterBox.Items.AddRange(getFilterOptions());

                // The index is set before the handler is attached, so building the form does not
                // call ReaplyFilter.
                filterBox.SelectedIndex = 0;

                filterBox.Dock = DockStyle.Fill;
                filterBox.SelectedIndexChanged += filterBox_SelectedIndexChanged;

                p.Controls.Add(filterBox);
                p.Height = 25;
                p.Margin = new Padding(10);
                p.PanelElement.PanelBorder.Width = 0;
                p.Padding = new Padding(1);      
                p.ResumeLayout();
                filterBox.BringToFront();
                filterPanel = p;
            }

            return filterPanel;
        }

        protected override bool checkAvailablity()
        {
            return filterBox.SelectedIndex != 0;
        }

        private void filterBox_SelectedIndexChanged(object sender, Telerik.WinControls.UI.Data.PositionChangedEventArgs e)
        {
            ReaplyFilter();
        }

        /// <summary>
        /// Clears the filter properties after this filter has been used before
        /// </summary>
        public override void clear()
        {
            if(filterBox!=null)
                filterBox.SelectedIndex = 0;
        }
    }
}

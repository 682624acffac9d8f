/*
 * Provides a case-insensitive substring filter over a string that subclasses extract with
 * getValueFromObject. Input comes from a text box that getFilterInputForm builds once. Typing
 * marks the filter available when the box is non-empty and raises FilterChanged. initFilter then
 * captures the lowercased text together with the previous filter, which lets doesObjectPassFilter
 * reject objects a subclass reports as already filtered when the new text only extends the old
 * one.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Telerik.WinControls.UI;

namespace GuiTemplates.TreeFilterPanel
{
    public abstract class ATextFilterMethod : AFilterMethod
    {
        private TextBox filterBox;

        private RadPanel filterPanel;

        /// <summary>
        /// lastFilter is the filter captured by the previous initFilter, or empty when there was
        /// none; filter is the current lowercased text.
        /// </summary>
        protected string lastFilter = "";
        protected string filter = "";

        public ATextFilterMethod(FilterWeight filterWeight = FilterWeight.MEDIUM) : base(filterWeight)
        { }

        public override void initFilter()
        {
            if(filterBox == null || String.IsNullOrEmpty(filterBox.Text) || String.IsNullOrWhiteSpace(filterBox.Text))
            {
                filter = null;
            }
            if (filterBox != null)
            {
                // When the box is blank, filter was just set to null, so lastFilter becomes empty.
                lastFilter = filter == null ? "" : filter;
                filter = filterBox.Text.ToLower();
            }
        }
        public override bool doesObjectPassFilter(object o)
        {
            if (String.IsNullOrEmpty(filter) || String.IsNullOrWhiteSpace(filter))
            {
                return true;
            }
            String localFilter = this.filter;
            // Narrowing shortcut: going from "ab" to "abc", an object the subclass reports as
            // already filtered fails without its value being read. Equal filters fall through to
            // the full test.
            if (this.IsAlreadyFiltered(o) && localFilter.Contains(lastFilter) && !localFilter.Equals(lastFilter))
            {
                return false;
            }
            // Both sides are lowercased, so "Abc" matches the filter text "BC".
            return getValueFromObject(o).ToLower().Contains(localFilter);
        }
        protected virtual bool IsAlreadyFiltered(object o)
        {
            return false;
        }

        protected abstract string getValueFromObject(object o);

        public override void clear()
        {
            if (filterBox != null)
            {
                filterBox.Text = "";
            }
        }

   

        public override RadPanel getFilterInputForm()
        {
            if (filterPanel == null)
            {
                RadPanel ret = new RadPanel();
                RadLabel lblFilterValue = new RadLabel();
                // filterBox only exists after the panel is built; initFilter and clear check for
                // null, setFilter builds the panel first.
                filterBox = new TextBox();

                lblFilterValue.Text = this.ValueName() + ":  ";
                lblFilterValue.Dock = DockStyle.Left;
                filterBox.Dock = DockStyle.Fill;
                filterBox.TextChanged += new EventHandler(filterBox_TextChanged);

                ret.Controls.Add(filterBox);
                ret.Controls.Add(lblFilterValue);
                ret.Height = 25;
                ret.Margin = new Padding(10);
                ret.PanelElement.PanelBorder.Width = 0;
                ret.Padding = new Padding(1);

               

                filterPanel = ret;
            }
            return filterPanel;
            
        }

        public void setFilter(string value)
        {
            // Builds the panel first so filterBox exists before its text is set; setting a
            // different text raises the TextChanged handler.
            getFilterInputForm();
            this.filterBox.Text = value;
        }

        void filterBox_TextChanged(object sender, EventArgs e)
        {
            this.Available = String.IsNullOrEmpty(this.filterBox.Text) ? false : true;
            OnFilterChanged(new FilterChangedEventArgs());
        }

        protected virtual string ValueName()
        {
            return "Node Text";
        }
    }
}

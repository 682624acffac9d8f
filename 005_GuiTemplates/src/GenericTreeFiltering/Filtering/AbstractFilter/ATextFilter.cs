/*
 * Base for filters that match typed text, case-insensitively, against a string each subclass takes
 * from a node. Typing calls ReaplyFilter. When filtering runs, initFilter copies the box's
 * lowercased text into filter and keeps the previous value in lastFilter. doFilter then passes a
 * node whose search string contains that text.
 */
using System;
using System.Windows.Forms;
using Telerik.WinControls.UI;

namespace GuiTemplates.GenericTreeFiltering.Filtering.AbstractFilter
{
    public abstract class ATextFilter : AbstractFilterMethod
    {
        private TextBox filterBox;
        private RadPanel filterPanel;

        protected string lastFilter = "";
        protected string filter = "";

        protected abstract String getSearchValue(RadTreeNode node, object value);
        

        public ATextFilter()
            : base()
        {
            

        }

        public override bool doFilter(RadTreeNode node, object value)
        {
            // Blank or whitespace-only text lets every node pass.
            if (String.IsNullOrEmpty(filter) || String.IsNullOrWhiteSpace(filter))
            {
                return true;
            }

            String item = filter;

            // When the new text extends the previous one, for example "ab" after "a", a node that
            // is already hidden cannot match, so it is rejected without reading its search string.
            if (item.Contains(lastFilter) && !item.Equals(lastFilter) && !node.Visible)
            {
                return false;
            }

            String s = getSearchValue(node, value);

            // filter is already lowercase from initFilter, so lowering only the search value makes
            // the match case-insensitive.
            return s.ToLower().Contains(item);
        }

        public override void initFilter()
        {
            // An empty box gives lastFilter "" and filter "". Typing "Ab" after a run with "a"
            // gives lastFilter "a" and filter "ab".
            if (filterBox == null || String.IsNullOrEmpty(filterBox.Text) || String.IsNullOrWhiteSpace(filterBox.Text))
            {
                this.filter = null;
            }
            if (filterBox != null)
            {
                this.lastFilter = filter == null ? "" : filter;
                this.filter = filterBox.Text.ToLower();
            }


        }



        /// <summary>
        /// Clears the filter properties after this filter has been used before
        /// </summary>
        public override void clear()
        {
            if (filterBox != null)
                filterBox.Text = "";
        }

        public override RadPanel getFilterInputForm()
        {
            if (filterPanel == null)
            {
                RadPanel p = new RadPanel();
                p.SuspendLayout();
                RadLabel tL = new RadLabel();
                this.filterBox = new TextBox();

                tL.Text = ValueName() + ":  ";
                tL.Dock = DockStyle.Left;
                filterBox.Dock = DockStyle.Fill;

                filterBox.TextChanged += this.filterBox_TextChanged;

                p.Controls.Add(filterBox);
                p.Controls.Add(tL);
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
            return !String.IsNullOrEmpty(filterBox.Text);
        }

        private void filterBox_TextChanged(object sender, EventArgs e)
        {
            ReaplyFilter();
        }

        virtual protected String ValueName()
        {
            return "Node Text";
        }

        protected override string getName() {
            return "Node Text Filter";
        }

        public override string getToolTip(){
            return "filters tree nodes based on label";
        }
    }
}

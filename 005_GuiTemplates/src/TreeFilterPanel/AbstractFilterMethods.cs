/*
 * Provides two base classes for tree filter methods. ABasicFilterMethod only stores a weight and
 * is always selected. AChoiceFilterMethod lazily builds a single drop-down panel from getChoices
 * and passes the selected index and text to doesPassFilter. Index 0 counts as no filter, so the
 * method is available only while another choice is picked, and each selection change raises
 * FilterChanged.
 */
using Telerik.WinControls;
using Telerik.WinControls.UI;

namespace GuiTemplates.TreeFilterPanel
{
    public abstract class ABasicFilterMethod : IFilterMethod
    {
        private FilterWeight weight;

        public ABasicFilterMethod(FilterWeight weight)
        {
            this.weight = weight;
        }
        public abstract void clear();

        public abstract bool doesObjectPassFilter(object o);

        public abstract void initFilter();

        public FilterWeight Weight { get { return weight; } }

        /// <summary>
        /// True unless a subclass overrides it.
        /// </summary>
        public virtual bool IsSelected { get { return true; } }
    }
    public abstract class AChoiceFilterMethod : AFilterMethod
    {
        private RadDropDownList filterBox;
        private RadPanel filterPanel;

        protected abstract bool doesPassFilter(object o, int selectedIndex, string selected);
        protected abstract string[] getChoices();
        
        public AChoiceFilterMethod(FilterWeight weight = FilterWeight.LIGHT) : base(weight)
        {

        }
        /// <summary>
        /// filterBox exists only after getFilterInputForm or setSelected has run, so one of them
        /// must come first.
        /// </summary>
        public override bool doesObjectPassFilter(object o)
        {
            return doesPassFilter(o, filterBox.SelectedIndex, filterBox.SelectedItem.Text);
        }
        protected void setSelected(int index)
        {
            // Builds the panel first so filterBox exists before an index is set.
            if (filterPanel == null)
                getFilterInputForm();
            filterBox.SelectedIndex = index;
        }
        public override RadPanel getFilterInputForm()
        {
            if (filterPanel == null)
            {
                RadPanel basePanel = new RadPanel();
                basePanel.SuspendLayout();

                filterBox = new RadDropDownList();
                filterBox.DropDownStyle = RadDropDownStyle.DropDownList;
                string[] choices = getChoices();
                for (int i = 0; i < choices.Length; i++)
                {
                    filterBox.Items.Add(new RadListDataItem(choices[i]));
                }
                // The first choice is selected before the handler is attached at 616, so building
                // the panel raises no FilterChanged.
                filterBox.SelectedIndex = 0;
                
                filterBox.Dock = System.Windows.Forms.DockStyle.Fill;
                filterBox.SelectedIndexChanged += filterBox_SelectedIndexChanged;
                basePanel.Controls.Add(filterBox);
                
                basePanel.Height = 25;
                basePanel.Margin = new System.Windows.Forms.Padding(10, 10, 10, 10);
                basePanel.PanelElement.PanelBorder.Width = 0;
                basePanel.Padding = new System.Windows.Forms.Padding(1, 1, 1, 1);
                basePanel.ResumeLayout();
                filterBox.BringToFront();
                filterPanel = basePanel;
            }
            return filterPanel;
        }

        private void filterBox_SelectedIndexChanged(object sender, Telerik.WinControls.UI.Data.PositionChangedEventArgs e)
        {
            // Index 0 counts as the "no filter" choice and marks the method unavailable.
            this.Available = (filterBox.SelectedIndex != 0);
            OnFilterChanged(new FilterChangedEventArgs());
        }

        public override void initFilter()
        {

        }

        public override void clear()
        {
            if(filterBox!=null)
                filterBox.SelectedIndex = 0;
        }
    }
}

/*
 * Hosts a set of filter methods above a tree: a check-box drop-down lists them, the panel below
 * shows the input form of the selected method, and a link clears them all. The array constructor
 * hands the methods to the shared TreeFiltering and subscribes to each one's FilterChanged event.
 * Any change updates the link's visibility and raises this panel's FilterChanged, after which
 * callers apply the filters to a tree view through Filter.
 */
using EnvironmentVariables;
using GuiTemplates.Properties;
using System;
using System.Drawing;
using System.Windows.Forms;
using Telerik.WinControls;
using Telerik.WinControls.UI;
using Telerik.WinControls.UI.Data;

namespace GuiTemplates.GenericTreeFiltering
{
    public class CustomTreeFilterPanel:RadPanel
    {
        private TreeFiltering treeFilter = new TreeFiltering();
        private RadLabel treeFilterTooltipLabel = new RadLabel();
        private ToolTip treeFilterToolTip = new TooltipTemplate(null);
        private RadPanel filterValuePanel = new RadPanel();
        private LinkLabelTemplate removeAllFilters;
        private CheckBoxDropDownList filterDropDown = new CheckBoxDropDownList();

        public event EventHandler FilterChanged;

        /// <summary>
        /// The same array is handed to treeFilter, so the panel and the filtering read the same
        /// Available flags.
        /// </summary>
        private AbstractFilterMethod[] filterMethods;

        public CustomTreeFilterPanel()
            : base()
        {
            initGUI();
        }

        protected virtual void initGUI()
        {
            this.Height = 120;

            this.BackColor = Color.White;

            this.PanelElement.PanelBorder.BoxStyle = BorderBoxStyle.FourBorders;
            this.PanelElement.PanelBorder.LeftWidth = 0;
            this.PanelElement.PanelBorder.RightWidth = 0;
            this.PanelElement.PanelBorder.BottomWidth = 0;
            this.PanelElement.PanelBorder.TopColor = TemplateColors.BORDER_LIGHT;
            
            BorderlessPanel treeFilterHeaderPanel = new BorderlessPanel();

            treeFilterHeaderPanel.Dock = DockStyle.Top;

            treeFilterHeaderPanel.Height = 25;
            
            treeFilterTooltipLabel.Image = Resources.gen_questionmark.ToBitmap().Resize(16, 16);
            treeFilterTooltipLabel.ImageAlignment = ContentAlignment.MiddleCenter;
            treeFilterTooltipLabel.Dock = DockStyle.Right;

            // A selection change swaps in the chosen method's input form and tooltip.
            filterDropDown.SelectedIndexChanged += filterDropDown_SelectedIndexChanged;

            filterDropDown.DropDownStyle = Telerik.WinControls.RadDropDownStyle.DropDownList;
            




            this.Padding = new Padding(3,5,3,5);

            removeAllFilters = new LinkLabelTemplate("Remove All Filters");
            // Stays hidden until OnFilterChanged finds at least one Available method.
            removeAllFilters.Visible = false;
            removeAllFilters.Click += removeAllFilters_Click;
            removeAllFilters.AutoSize = false;
            removeAllFilters.TextAlign = ContentAlignment.MiddleLeft;
            
            filterDropDown.Dock = DockStyle.Fill;
            filterValuePanel.Dock = DockStyle.Top;
            removeAllFilters.Dock = DockStyle.Top;

            filterValuePanel.Padding = new Padding(0, 8, 0, 0);
            filterValuePanel.PanelElement.PanelBorder.Width=0;
            filterValuePanel.Height = 30;

            removeAllFilters.Height = 25;
            filterDropDown.Height = 25;

            


            // Docked controls added later are laid out first, so this order stacks the header row
            // at the top, the input panel under it, and the remove link below that; in the header
            // the right-docked help icon is placed before the drop-down fills the rest.
            this.Controls.Add(removeAllFilters);
            this.Controls.Add(filterValuePanel);
            treeFilterHeaderPanel.Controls.Add(filterDropDown);
            treeFilterHeaderPanel.Controls.Add(treeFilterTooltipLabel);
            this.Controls.Add(treeFilterHeaderPanel);
        }

        /// <summary>
        /// Chaining to this() builds the controls first, so filterDropDown exists before
        /// InitFilters fills it.
        /// </summary>
        public CustomTreeFilterPanel(AbstractFilterMethod[] filterMethods)
            : this()
        {
            InitFilters(filterMethods);
           
        }

        private void InitFilters(AbstractFilterMethod[] filterMethods)
        {
            this.filterMethods = filterMethods;

            for (int i = 0; i < filterMethods.Length; i++)
            {
                // A method kept out of the drop-down is still subscribed and passed to treeFilter,
                // so it filters whenever its Available flag is set.
                if (filterMethods[i].showInDropDown())
                {
                    filterDropDown.Items.Add(new CustomListDataItem(filterMethods[i].Name, filterMethods[i], false));
                }

                filterMethods[i].FilterChanged += CustomTreeFilterPanel_FilterChanged;
            }
            treeFilter.setMode(this.filterMethods);

            // Selecting the first entry fires the selection handler, so that method's input form
            // shows at once.
            filterDropDown.SelectedIndex = 0;

            filterDropDown.DropDownHeight = 250;
        }

        void CustomTreeFilterPanel_FilterChanged(object sender, FilterChangedEventArgs e)
        {
            OnFilterChanged();
        }

        public void Filter(RadTreeView treeView)
        {
            treeFilter.Filter(treeView);
        }

        public TreeFiltering TreeFilter
        {
            get { return treeFilter; }
        }

        private void OnFilterChanged()
        {
            if (treeFilter.SelectedFilterCount > 0)
            {
                removeAllFilters.Visible = true;
            }
            else
            {
                removeAllFilters.Visible = false;
            }

            if (FilterChanged != null)
            {
                FilterChanged.Invoke(this, new EventArgs());
            }
        }
        public void ClearFilter()
        {
            removeAllFilters_Click(null, null);
        }
        
            
        

        /// <summary>
        /// Expects filterMethods to be set, which only the array constructor does. Resetting
        /// Available and clearing the inputs can each raise FilterChanged along the way; the final
        /// call then reports the settled state.
        /// </summary>
        private void removeAllFilters_Click(object sender, EventArgs e)
        {
        
            for (int i = 0; i < filterMethods.Length; i++)
            {
                filterMethods[i].Available = false;
                filterMethods[i].clear();
              
            }

            OnFilterChanged();
        }

        
        private void filterDropDown_SelectedIndexChanged(object sender, PositionChangedEventArgs e)
        {
            if (filterDropDown.SelectedItem != null && filterDropDown.SelectedItem.Value is AbstractFilterMethod)
            {
                // Clear detaches without disposing, and the input forms are cached per method, so
                // switching back re-adds the same panel with its entered values.
                filterValuePanel.Controls.Clear();
                RadPanel p = ((AbstractFilterMethod)filterDropDown.SelectedItem.Value).getFilterInputForm();
                p.Dock = DockStyle.Fill;
                filterValuePanel.Controls.Add(p);

                p.BringToFront();

                
                treeFilterToolTip.SetToolTip(treeFilterTooltipLabel, ((AbstractFilterMethod)filterDropDown.SelectedItem.Value).getToolTip());
            }
            
        }

    
    
    }
}

/*
 * Shows one or more plot panels for whatever object is selected, chosen through dropdown menus
 * registered per runtime type of that object. setSelection drives each refresh: it first calls
 * abort and Unselect on the previous plots, then initContext resizes the pool of split slots,
 * enables or disables dropdown items and rebuilds the header strip. buildPlotPanel then fills one
 * slot per distinct chosen plot, and checkSplitPanels drops the unused slots. The dropdown change
 * events feed back into setSelection with the stored last object, so dropdowns must be registered
 * before selection starts.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using Telerik.WinControls;
using Telerik.WinControls.UI;
using EnvironmentVariables;

namespace GuiTemplates
{
    public class GuiPlottingPanel : RadPanel
    {
        /// <summary>
        /// Written only by initContext, so after any successful setSelection it holds the object
        /// whose plots are on screen; close and refresh read or clear it.
        /// </summary>
        private object lastSelectedObject;
        /// <summary>
        /// Keyed by the full type name, so menus registered for a base type never match a selected
        /// subclass, whose GetType().ToString() differs.
        /// </summary>
        private Dictionary<string, List<PlottingDropDownList>> dropDownMenues = new Dictionary<string, List<PlottingDropDownList>>();
        private RadPanel selectionPanel = new RadPanel();
        private RadLabel emptyMessage = new RadLabel();
        private RadPanel emptyPanel = new RadPanel();
        private RecursiveAutoSplitContainer splitPanel;
        /// <summary>
        /// Reusable slots handed to the split container; updatePanelStock sizes the pool to the
        /// number of dropdowns, and unused slots are disposed and removed after each build.
        /// </summary>
        private List<SplitPanel> panelStock = new List<SplitPanel>();
        private SoftwareVersionType currentSoftwareVersion;
        private bool panelStockChanged;

        /// <summary>
        /// The Top-docked selection strip starts hidden and only appears once initContext finds a
        /// dropdown with more than one entry.
        /// </summary>
        public GuiPlottingPanel(SoftwareVersionType currentSoftwareVersion, Orientation orientation = Orientation.Horizontal)
        {
            this.splitPanel = new RecursiveAutoSplitContainer(orientation, new Padding(1));
            this.splitPanel.Dock = DockStyle.Fill;
          
            this.selectionPanel.Dock = DockStyle.Top;
            this.selectionPanel.Height = 30;
           
            this.selectionPanel.PanelElement.PanelBorder.BoxStyle = BorderBoxStyle.FourBorders;
            this.selectionPanel.PanelElement.PanelBorder.LeftColor = TemplateColors.BORDER_DARK;
            this.selectionPanel.PanelElement.PanelBorder.RightColor = TemplateColors.BORDER_DARK;
            this.selectionPanel.PanelElement.PanelBorder.TopColor = TemplateColors.BORDER_DARK;
            this.selectionPanel.PanelElement.PanelBorder.BottomWidth = 0;

            this.Controls.Add(splitPanel);
            this.Controls.Add(selectionPanel);

            selectionPanel.BackColor = Color.White;
            splitPanel.BackColor = Color.White;
            selectionPanel.Visible = false;
            

            this.currentSoftwareVersion = currentSoftwareVersion;
            this.setMessageToDefault();
            this.emptyMessage.AutoSize = false;      
            this.emptyMessage.Dock = DockStyle.Fill;
            this.emptyMessage.TextAlignment = ContentAlignment.MiddleCenter;

            this.emptyPanel.PanelElement.PanelBorder.Width = 1;
            this.emptyPanel.PanelElement.PanelBorder.ForeColor = TemplateColors.BORDER_DARK;
            this.emptyPanel.Dock = DockStyle.Fill;
            this.emptyPanel.Padding = new Padding(1);
            this.emptyPanel.Controls.Add(emptyMessage);
            // The split container is already in Controls here, so this call swaps it out for the
            // empty-message panel until a selection produces plots.
            showEmptyPanel(true);
        }

        public RadPanel SelectionPanel
        {
            get
            {
                return this.selectionPanel;
            }
        }

        public RadPanel EmptyPanel
        {
            get
            {
                return this.emptyPanel;
            }
        }

        public PlottingDropDownList addNewContextDropDownMenu<T>(string label = null)
        {
            // typeof(T).ToString() gives the same string as GetType().ToString() on an instance of
            // exactly T, which is how setSelection finds these menus later.
            string key = typeof(T).ToString();

            if (!this.dropDownMenues.ContainsKey(key))
                this.dropDownMenues[key] = new List<PlottingDropDownList>();

            // The second argument is the menu's position within its type's list: 0 for the first
            // menu registered for a type, 1 for the next, and so on.
            PlottingDropDownList newDropDownMEnu = new PlottingDropDownList(label, this.dropDownMenues[key].Count);
            newDropDownMEnu.currentSoftwareVersion = currentSoftwareVersion;
            // Both handlers work on lastSelectedObject: Changing unselects the current plots and
            // Changed rebuilds the whole view for the same object.
            newDropDownMEnu.SelectedIndexChanged += this.dropdown_SelectedIndexChanged;
            newDropDownMEnu.SelectedIndexChanging += this.dropdown_SelectedIndexChanging;           
            this.dropDownMenues[key].Add(newDropDownMEnu);

            return newDropDownMEnu;
        }

        private void dropdown_SelectedIndexChanging(object sender, Telerik.WinControls.UI.Data.PositionChangingCancelEventArgs e)
        {
            unselectLastSelection();
        }

        /// <summary>
        /// After this no type has menus, so setSelection finds no menus for any object and builds
        /// no plot panels until addNewContextDropDownMenu is called again.
        /// </summary>
        public void close()
        {
            dropDownMenues.Clear();
            lastSelectedObject = null;
        }

        private void dropdown_SelectedIndexChanged(object sender, Telerik.WinControls.UI.Data.PositionChangedEventArgs e)
        {
            this.setSelection(this.lastSelectedObject);
        }

        public string EmptyMessage
        {
            get
            {
                return this.emptyMessage.Text;
            }
            set
            {
                this.emptyMessage.Text = value;
            }
        }

        public Color MessageColor
        {
            set
            {
                this.emptyMessage.ForeColor = value;
            }
        }

        public void setMessageToDefault()
        {
            this.EmptyMessage = "No Data to Display!";
            this.MessageColor = Color.Black;
        }

        public void setSelection(object selectedObject)
        {
            // Runs before the null check, so passing null still calls abort and Unselect on the
            // previous plots before the empty panel is shown.
            this.unselectLastSelection();
            if (selectedObject != null)
            {
                Form currentForm = this.FindForm();
                if (currentForm != null)
                    currentForm.Cursor = Cursors.AppStarting;

                string key = selectedObject.GetType().ToString();
                // Also records selectedObject as the last selection, so the header comparison and
                // later refresh calls see the new object.
                this.initContext(selectedObject);
                
                if (this.dropDownMenues.ContainsKey(key)){
                    int counter = 0;                
                    this.splitPanel.Visible = false;
                    // Only distinct plots get a slot. With three menus where two choose the same
                    // item, two panels are built, counter ends at 2 and checkSplitPanels removes
                    // the third, emptied slot.
                    HashSet<object> selectedPlots = new HashSet<object>();
                    foreach (PlottingDropDownList dropi in this.dropDownMenues[key])
                    {
                        if (dropi.SelectedValue != null && !selectedPlots.Contains(dropi.SelectedValue))
                        {
                            buildPlotPanel(dropi, selectedObject, ref counter);
                            selectedPlots.Add(dropi.SelectedValue);
                        }
                    }
                    // Must run before setSplitPanels so the container never receives slots left
                    // without content.
                    checkSplitPanels();
                    this.splitPanel.setSplitPanels(panelStock);
                    panelStockChanged = false;
                }
                this.splitPanel.Visible = true;

                
                // Runs after the container is visible again. It goes over every menu without the
                // de-duplication above, so a value chosen in two menus receives AfterAddingToUI
                // once per menu.
                if (this.dropDownMenues.ContainsKey(key))
                {
                    foreach (PlottingDropDownList dropi in this.dropDownMenues[key])
                    {
                        if (dropi.SelectedValue != null)
                        {                 
                            dropi.SelectedValue.AfterAddingToUI();
                        }
                    }
                }
                

                if (currentForm != null)
                    currentForm.Cursor = Cursors.Default;
              
            }
            else
            {
                this.showEmptyPanel(true);
            }
        }

        /// <summary>
        /// Uses the previous object's type to find its menus; for every chosen item abort is called
        /// before Unselect.
        /// </summary>
        private void unselectLastSelection()
        {
            if (this.lastSelectedObject != null)
            {
                string key = lastSelectedObject.GetType().ToString();                
                List<PlottingDropDownList> dropDownList;
                if (this.dropDownMenues.TryGetValue(key, out dropDownList))
                {
                    foreach (PlottingDropDownList dropi in dropDownList)
                    {
                        if (dropi.SelectedValue != null)
                        {
                            dropi.SelectedValue.abort();
                            dropi.SelectedValue.Unselect();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fills panelStock[index] with the chosen plot's panel and always advances index, so the
        /// next distinct plot uses the next slot.
        /// </summary>
        private void buildPlotPanel(PlottingDropDownList dropi, object selectedObject, ref int index)
        {
            bool addedSomething = false;
            // The slot stays hidden, and its layout stays suspended, while its content is swapped;
            // both are restored in the success branch below.
            this.panelStock[index].Visible = false;
            this.panelStock[index].BeginInit();
            this.panelStock[index].SuspendLayout();
            if (dropi.SelectedValue != null)
            {
                this.panelStock[index].Controls.Clear();
                RadPanel currentPanel = null;
                string messageToUser = "Selected plot could not be displayed!";
                // A failing plot never leaves its slot empty. An TELVOTROPlottingException adds its
                // message on a second line of the placeholder text. Any other exception is only
                // written to the console and shows the generic text.
                try
                {
                    currentPanel = dropi.SelectedValue.getPanel(selectedObject);
                }
                catch(TELVOTROPlottingException e)
                {
                    messageToUser += "\n" + e.Message;
                }
                catch(Exception e)
                {
                    Console.WriteLine(e.ToString());
                }
                // A failed or null result still fills the slot with a white text panel, so a
                // broken plot keeps its place instead of shifting the others.
                if (currentPanel == null)
                {
                    currentPanel = new BorderlessPanel();
                    currentPanel.BackColor = Color.White;
                    currentPanel.Text = messageToUser;
                    currentPanel.TextAlignment = ContentAlignment.MiddleCenter;
                }

                if (currentPanel != null)
                {
                    currentPanel.BeginInit();
                    currentPanel.SuspendLayout();

                    currentPanel.Dock = DockStyle.Fill;
                    addedSomething = true;
                    this.panelStock[index].Controls.Add(currentPanel);

                    currentPanel.ResumeLayout(false);
                    currentPanel.EndInit();
                }
            }
            // Only reached with no selected value; the slot is then disposed and taken out of the
            // pool.
            if (!addedSomething)
            {
                this.panelStock[index].Dispose();
                this.panelStock.RemoveAt(index);
                panelStockChanged = true;          
                
            }else{
                this.panelStock[index].Visible = true;
                panelStock[index].ResumeLayout(false);
                panelStock[index].EndInit();
            }
            index++;
        }

        /// <summary>
        /// Index i only advances when nothing is removed, because RemoveAt shifts the next slot
        /// into position i.
        /// </summary>
        private void checkSplitPanels()
        {
            for (int i = 0; i < panelStock.Count; )
            {
                if (panelStock[i].Controls.Count == 0)
                {
                    panelStock[i].Dispose();
                    panelStock.RemoveAt(i);
                    panelStockChanged = true;
                }
                else
                    i++;
                
            }
            // With no slot left, the split container is replaced by the "No Data" panel; otherwise
            // the container is restored.
            this.showEmptyPanel(panelStock.Count == 0);
        }

        /// <summary>
        /// Each swap removes the selection strip and adds it again after the fill panel, keeping
        /// the order used in the constructor so docking lays out the same way. Calling it with the
        /// state it already shows does nothing.
        /// </summary>
        private void showEmptyPanel(bool show)
        {
            if ((this.Controls.Contains(this.splitPanel) && show))
            {
                this.Controls.Remove(this.splitPanel);
                this.Controls.Remove(this.selectionPanel);
                this.Controls.Add(this.emptyPanel);
                this.Controls.Add(this.selectionPanel);
            }
            else if (this.Controls.Contains(this.emptyPanel) && !show)
            {
                this.Controls.Remove(this.emptyPanel);
                this.Controls.Remove(this.selectionPanel);
                this.Controls.Add(this.splitPanel);
                this.Controls.Add(this.selectionPanel);
            }
        }

        /// <summary>
        /// Clears every slot, then adds or removes slots until there is one per menu of this type.
        /// Extra slots are taken from the front of the list, so with five slots and three menus,
        /// the first two are disposed.
        /// </summary>
        private void updatePanelStock(object selectedObject)
        {
            string key = selectedObject.GetType().ToString();
            
            if (this.dropDownMenues.ContainsKey(key))
            {
                for (int i = 0; i < this.panelStock.Count; i++)
                {
                    this.panelStock[i].Controls.Clear();
                }
                while (this.panelStock.Count < this.dropDownMenues[key].Count)
                {
                    SplitPanel splitpanel = new SplitPanel();
                    splitpanel.Padding = new Padding(1);
                    this.panelStock.Add(splitpanel);
                    panelStockChanged = true;
                }
                while (this.panelStock.Count > this.dropDownMenues[key].Count)
                {
                    this.panelStock[0].Dispose();
                    this.panelStock.RemoveAt(0);
                    panelStockChanged = true;
                }
            }
        }

        /// <summary>
        /// Does nothing for null, and for types without menus it only records the object as the
        /// last selection.
        /// </summary>
        protected void initContext(object selectedObject)
        {
            if (selectedObject != null)
            {                
                this.updatePanelStock(selectedObject);

                string key = selectedObject.GetType().ToString();
                Graphics text = this.CreateGraphics();
                if (this.dropDownMenues.ContainsKey(key))
                {
                    this.checkPlottingLists(key, selectedObject);
                    // The header is rebuilt only on the first selection or when the type changes,
                    // so choosing another object of the same type keeps the existing labels and
                    // menus.
                    bool buildHeader = (this.lastSelectedObject == null || !this.lastSelectedObject.GetType().Equals(selectedObject.GetType()));                    
                    if (buildHeader)
                    {
                        this.selectionPanel.Visible = false;
                        this.selectionPanel.Controls.Clear();                        
                    }                    

                    // Each label starts at the running left offset, and its menu follows 10 pixels
                    // after the measured label text. The next label starts 220 pixels later. A 50
                    // pixel label puts its label at 19, its menu at 79 and the next label at 299.
                    int left = 19;
                    foreach (PlottingDropDownList dropi in this.dropDownMenues[key])
                    {
                        // Menus with one entry or none get no header control, since there is
                        // nothing to choose.
                        if (buildHeader && dropi.Count > 1)
                        {
                            RadLabel labelControl = new RadLabel();
                            labelControl.Text = dropi.Label;
                            labelControl.Left = left;
                            labelControl.Top = 8;
                            left += ((int)text.MeasureString(labelControl.Text, labelControl.Font).Width) + 10;
                            dropi.GuiElement.Left = left;
                            dropi.GuiElement.Top = 5;
                            this.selectionPanel.Controls.Add(labelControl);
                            this.selectionPanel.Controls.Add(dropi.GuiElement);
                            left += 220;
                        }
                        // The OR keeps the strip visible once any menu of this type offers a
                        // choice; it only resets to hidden when the header is rebuilt.
                        this.selectionPanel.Visible = this.selectionPanel.Visible || dropi.Count>1;
                    }
                }
                text.Dispose();
                this.lastSelectedObject = selectedObject;
            }
        }

        /// <summary>
        /// Each item's value is cast to PlottingSelectionItem; showItem decides whether the item
        /// can be chosen for this object.
        /// </summary>
        protected void checkPlottingLists(string key, object selectedObject)
        {
            foreach (PlottingDropDownList dropi in this.dropDownMenues[key])
            {                
                foreach(RadListDataItem radListItem in dropi.GuiElement.Items)
                {
                    PlottingSelectionItem item = (PlottingSelectionItem) radListItem.Value;

                    try
                    {
                        // If showItem throws, the exception goes to the console and the item is
                        // disabled, so one failing check does not stop the others.
                        radListItem.Enabled = item.showItem(selectedObject);
                    }
                    catch(Exception e)
                    {
                        Console.WriteLine(e.ToString());
                        radListItem.Enabled = false;
                    }
                }
            }            
        }

        /// <summary>
        /// Rebuilds the view for the stored object; when nothing was selected this shows the empty
        /// panel.
        /// </summary>
        public void refresh()
        {            
            this.setSelection(this.lastSelectedObject);
        }

        public object LastSelection
        {
            get
            {
                return this.lastSelectedObject;
            }
        }

    }
}

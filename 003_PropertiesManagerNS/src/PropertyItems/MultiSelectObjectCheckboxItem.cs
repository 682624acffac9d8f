/*
 * Shows the choices of an ObjectMultiSelectProperty as a checkable Telerik list and keeps the
 * property's selected set in step with the checked items. initChoices builds the list from the
 * choices and the current selection, and runs again whenever the property reports new choices. A
 * check change is first vetted by ItemCheckedChanging, which cancels it when the schema may not be
 * edited. ItemCheckedChanged then writes the full checked set back and asks the panel to refresh.
 * The property's value changes are also forwarded to the owning collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EnvironmentVariables;
using Telerik.WinControls.Data;
using Telerik.WinControls.UI;
using System.Windows.Forms;
using GuiTemplates;
using Telerik.WinControls;

namespace PropertiesManagerNS.PropertyItems
{
    internal class MultiSelectObjectCheckboxItem : AbstractPropertyItem
    {
        private AProperty<object> prop;
        private PropertiesCollection parent;
        private RadListView selectionList = new RadListViewTemplate();


        public MultiSelectObjectCheckboxItem(ref ObjectMultiSelectProperty selected, PropertiesCollection parent, SoftwareVersionType softwareVersion, bool editable, IComparable sortingKey)
            : base(selected.getDescription(), softwareVersion, editable, sortingKey)
        {
            this.parent = parent;
            this.selectionList.Height = 150;
            selectionList.ShowCheckBoxes = true;
            selectionList.ListViewElement.BorderColor = TemplateColors.BORDER_LIGHT;

            initChoices(selected, selected.getChoices());
        }

        private void initChoices(ObjectMultiSelectProperty selected, List<object> propChoices)
        {
            // When called off the thread that owns the list, the same call is run again on that
            // thread through Invoke, which blocks until it finishes.
            if (selectionList.InvokeRequired)
            {
                selectionList.Invoke(new Action<ObjectMultiSelectProperty, List<object>>(initChoices), selected, propChoices);
            }
            else
            {
                if (selected != null)
                {
                    // The list is rebuilt from scratch, so items that are no longer choices
                    // disappear and every check mark is recomputed from Selected.
                    this.selectionList.Items.Clear();
                    foreach (object v in propChoices)
                    {

                        ListViewDataItem toAdd = new ListViewDataItem(v);
                        bool isChecked = false;
                        // An item is checked when any selected object Equals it; for example,
                        // choices A, B and C with Selected holding only C leave just C checked.
                        foreach (object o in selected.Selected)
                        {
                            isChecked = isChecked || o.Equals(v);
                        }

                        toAdd.CheckState = isChecked ? Telerik.WinControls.Enumerations.ToggleState.On : Telerik.WinControls.Enumerations.ToggleState.Off;
                        this.selectionList.Items.Add(toAdd);
                    }
                    // Each handler is removed before it is added, so repeated rebuilds keep
                    // exactly one subscription per event.
                    selectionList.ItemCheckedChanging -= selectionList_ItemCheckedChanging;
                    selectionList.ItemCheckedChanging += selectionList_ItemCheckedChanging;
                    selectionList.ItemCheckedChanged -= selectionList_ItemCheckedChanged;
                    selectionList.ItemCheckedChanged += selectionList_ItemCheckedChanged;
                    selected.ValueChanged -= parent.subCollectionChanged;
                    selected.ValueChanged += parent.subCollectionChanged;
                    selected.choicesChanged -= selected_choicesChanged;
                    selected.choicesChanged += selected_choicesChanged;
                    if (selected != null)
                    {
                        this.prop = selected;
                    }
                }

            }
        }

        public override IProperty getProperty()
        {
            return prop;
        }

        void selected_choicesChanged(object sender, EventArgs e)
        {
            //update
            initChoices((ObjectMultiSelectProperty)sender, ((ObjectMultiSelectProperty)sender).getChoices());
        }

        void selectionList_ItemCheckedChanging(object sender, ListViewItemCancelEventArgs e)
        {
            if (!editable && this.SOFTWAREVERSION != SoftwareVersionType.API)
            {
                RadMessageBox.Show(getControlElement().FindForm(), "Schema is not editable!\nCreate a new schema instead.", "Permission Denied", MessageBoxButtons.OK, RadMessageIcon.Info);
                e.Cancel = true;
            }
        }

        public override string getName()
        {
            return (prop.getName());
        }

        void selectionList_ItemCheckedChanged(object sender, ListViewItemEventArgs e)
        {
            if (editable || this.SOFTWAREVERSION == SoftwareVersionType.API) //this is a bit odd here, but we need to react on this when we are either in Master Mode (where Editable is set to true, or when we are in API mode
            {
                List<object> vals = new List<object>();
                object[] oldVals = (object[])prop.get();
                // Collects the values of all checked items in list order, so the stored array
                // follows the order of the choices rather than the order of the clicks.
                foreach (ListViewDataItem v in selectionList.Items)
                {
                    if (v.CheckState == Telerik.WinControls.Enumerations.ToggleState.On)
                    {
                        vals.Add(v.Value);
                    }
                }
                // If the property rejects the new set, the clicked item's check mark is flipped
                // back so the list matches the stored value again.
                if (!prop.setFromUI(vals.ToArray()))
                {
                    e.Item.CheckState = e.Item.CheckState == Telerik.WinControls.Enumerations.ToggleState.On ? Telerik.WinControls.Enumerations.ToggleState.Off : Telerik.WinControls.Enumerations.ToggleState.On;
                }
                updateParent();

            }
        }

        public override bool visible(SoftwareVersionType softwareVersion)
        {
            return prop.isVisible(softwareVersion) && !(selectionList.Items.Count < 0);
        }

        public override bool enabled(SoftwareVersionType softwareVersion)
        {
            return prop.isVisible(softwareVersion);
        }


        /// <summary>
        /// Detaches the list from any previous container before handing it out, since a WinForms
        /// control can have only one parent; the size is reset on every call.
        /// </summary>
        public override Control getControlElement()
        {
            if (selectionList.Parent != null)
            {
                selectionList.Parent.Controls.Remove(selectionList);
            }
            this.selectionList.Size = new System.Drawing.Size(20, 150);
            return selectionList;

        }

        public override object get()
        {
            return prop.get();
        }

        /// <summary>
        /// Equals the number of choices as of the last rebuild.
        /// </summary>
        public int countCoices()
        {
            return selectionList.Items.Count;
        }

        public override void Dispose()
        {
            if (selectionList != null)
            {
                selectionList.Dispose();
                selectionList = null;
                parent = null;
                prop.clearEventHandler();
            }
        }

        /// <summary>
        /// Used to determine which items are selected when clicked. (Double Sided datastructures are evil!!!)
        /// </summary>
        public List<Tuple<object, bool>> getSelectionChoiceSet()
        {
            // Example: choices A and B with only B checked give (A,false) and (B,true).
            List<Tuple<object, bool>> result = new List<Tuple<object, bool>>();
            foreach (ListViewDataItem v in selectionList.Items)
            {
                result.Add(new Tuple<object, bool>(v.Value, v.CheckState == Telerik.WinControls.Enumerations.ToggleState.On));
            }
            return result;
        }

        public override string ToString()
        {
            if (this.prop != null)
            {
                // Uses the property's display name for the current selection instead of the plain
                // value string.
                return prop.getDisplayName(prop.get());
            }
            return base.ToString();
        }
    }
}

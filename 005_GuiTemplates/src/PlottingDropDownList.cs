/*
 * Wraps a Telerik RadDropDownList whose entries each carry a PlottingSelectionItem as their value.
 * It exposes the control through GuiElement and re-raises the control's selection events with this
 * wrapper as sender. Items are added only when currentSoftwareVersion is at least the item's
 * MinimumSoftwareVersion. The first added item is selected automatically, and the popup height is
 * recomputed after every add. Before a selection change, the handler refuses moves to out-of-range
 * or disabled entries and calls Unselect on the outgoing item, so items learn when they lose the
 * selection.
 */
using System;
using System.Collections.Generic;
using Telerik.WinControls;
using Telerik.WinControls.UI;
using Telerik.WinControls.UI.Data;
using EnvironmentVariables;

namespace GuiTemplates {
    public class PlottingDropDownList {
        public event PositionChangedEventHandler SelectedIndexChanged;
        public event PositionChangingEventHandler SelectedIndexChanging;
        private RadDropDownList dropList = new RadDropDownList();
        private string label = "";
        /// <summary>
        /// index tells this dropdown apart from others on the same UI; width and height are only
        /// stored here and read back through their properties.
        /// </summary>
        private int index = 0, width = 100, height = 100;

        /// <summary>
        /// Plotting drop-down list.
        /// index: used when adding more than one plotting dropdown onto UI. index: 0, 1, ...
        /// </summary>
        public PlottingDropDownList(string label, int index) {
            this.label = label;
            this.index = index;
            dropList.Width = 180;
            dropList.SelectedIndexChanged += dropList_SelectedIndexChanged;
            dropList.SelectedIndexChanging += dropList_SelectedIndexChanging;
            dropList.DropDownStyle = RadDropDownStyle.DropDownList;
            dropList.FixMultipleMonitorsIssue();

        }

        public int DropDownHeight {
            set {
                dropList.DropDownHeight = value;
            }
            get {
                return dropList.DropDownHeight;
            }
        }

        private void dropList_SelectedIndexChanging(object sender, PositionChangingCancelEventArgs e) {
            // Negative or past-the-end positions and disabled items cancel the move, so the
            // selection can never land on them.
            e.Cancel = e.Position < 0 || e.Position >= dropList.Items.Count || !dropList.Items[e.Position].Enabled;
            if (!e.Cancel && SelectedIndexChanging != null) {
                // Subscribers receive the same event args and may set Cancel themselves, which is
                // why Cancel is checked again below.
                SelectedIndexChanging(this, e);
            }
            // SelectedValue still returns the outgoing item here because the change has not
            // happened yet; that item is unselected only when the move goes ahead.
            if (!e.Cancel && SelectedValue != null) {
                SelectedValue.Unselect();
            }
        }

        private void dropList_SelectedIndexChanged(object sender, PositionChangedEventArgs e) {
            if (SelectedIndexChanged != null) {
                SelectedIndexChanged(this, e);
            }
        }

        public int SelectedIndex {
            set {
                dropList.SelectedIndex = value;
            }
            get {
                return dropList.SelectedIndex;
            }
        }

        public RadDropDownList GuiElement {
            get {
                return dropList;
            }
        }

        public void InsertAt(int index, PlottingSelectionItem item, string name = null) {
            // An item requiring a newer version than currentSoftwareVersion is dropped without
            // error, so list indexes count only the items actually added.
            if (currentSoftwareVersion >= item.MinimumSoftwareVersion) {
                // With no name given, the item's getName text is what the list shows.
                name = name == null ? item.getName() : name;
                RadListDataItem dataItem = new RadListDataItem(name, item);
                dropList.Items.Insert(index, dataItem);

                // Selecting the first item raises SelectedIndexChanging and SelectedIndexChanged;
                // with nothing selected before, no Unselect happens.
                if (dropList.SelectedItem == null) {
                    dropList.SelectedItem = dataItem;
                }
                // The popup fits all rows plus 2 px, capped at 280: with 20 px rows, 5 items give
                // 102, while 20 items would give 402 and are capped to 280.
                dropList.DropDownHeight = Math.Min(280, dropList.Items.Count * dropList.DropDownListElement.ItemHeight + 2);
            }
        }

        public void AddItem(PlottingSelectionItem item, string name = null) {
            if (currentSoftwareVersion >= item.MinimumSoftwareVersion) {
                name = name == null ? item.getName() : name;
                RadListDataItem dataItem = new RadListDataItem(name, item);
                dropList.Items.Add(dataItem);
                if (dropList.SelectedItem == null) {
                    dropList.SelectedItem = dataItem;
                }
                // Same sizing as in InsertAt, recomputed after each add.
                dropList.DropDownHeight = Math.Min(280, dropList.Items.Count * dropList.DropDownListElement.ItemHeight + 2);
            }
        }

        public int getIndexOfItem(string name) {
            // Linear search on the displayed text, exact and case-sensitive; the first match wins,
            // and -1 means no item has that text.
            for (int i = 0; i < dropList.Items.Count; i++) {
                if (dropList.Items[i].Text == name) {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Each item is named by its own getName and goes through the same version filter as a
        /// single AddItem call.
        /// </summary>
        public void AddRange(ICollection<PlottingSelectionItem> items) {
            foreach (var item in items) {
                AddItem(item);
            }
        }

        /// <summary>
        /// Compared against each item's MinimumSoftwareVersion when adding, so it must be set
        /// before items are added to have any effect.
        /// </summary>
        internal SoftwareVersionType currentSoftwareVersion;

        public string Label {
            get {
                return label;
            }
        }
        public int Index {
            get {
                return index;
            }
        }
        public int Width {
            set {
                width = value;
            }
            get {
                return width;
            }
        }
        public int Height {
            set {
                height = value;
            }
            get {
                return height;
            }
        }
        public int Count {
            get {
                return dropList.Items.Count;
            }
        }
        public PlottingSelectionItem SelectedValue {
            get {
                // Returns null while nothing is selected; otherwise the cast relies on each list
                // item's Value being a PlottingSelectionItem, as it is for items added through
                // this class.
                if (dropList.SelectedItem != null) {
                    return (PlottingSelectionItem)(dropList.SelectedItem.Value);
                }
                return null;
                
            }
        }
    }
}

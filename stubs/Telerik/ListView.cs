// Stand-in for Telerik UI for WinForms: a small working replacement built on WinForms; only the members this product calls.
// The list view: a WinForms ListView (one column, optional check boxes) listing ListViewDataItems.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Telerik.WinControls.Enumerations;

namespace Telerik.WinControls.UI
{
    /// <summary>An item of a list view: a value (shown as text) and a check state.</summary>
    public class ListViewDataItem
    {
        private ToggleState checkState;

        public ListViewDataItem()
        {
        }

        public ListViewDataItem(object value)
        {
            Value = value;
        }

        /// <summary>
        /// Read-only in this stub and set only by the constructor; in Telerik the value of an item
        /// can also be set later.
        /// </summary>
        public object Value { get; }

        public ToggleState CheckState
        {
            get { return checkState; }
            set
            {
                checkState = value;
                Owner?.ShowCheckState(this);
            }
        }

        internal RadListView Owner { get; set; }

        internal ListViewItem View { get; set; }

        internal BaseListViewVisualItem VisualItem { get; set; }

        internal string DisplayText => Value?.ToString() ?? "";
    }

    public class ListViewDataItemCollection : Collection<ListViewDataItem>
    {
        private readonly RadListView owner;

        internal ListViewDataItemCollection(RadListView owner)
        {
            this.owner = owner;
        }

        protected override void InsertItem(int index, ListViewDataItem item)
        {
            base.InsertItem(index, item);
            owner.ItemInserted(index, item);
        }

        protected override void RemoveItem(int index)
        {
            ListViewDataItem item = this[index];
            base.RemoveItem(index);
            owner.ItemRemoved(item);
        }

        protected override void SetItem(int index, ListViewDataItem item)
        {
            RemoveItem(index);
            InsertItem(index, item);
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            owner.ItemsCleared();
        }
    }

    public class ListViewItemEventArgs : EventArgs
    {
        internal ListViewItemEventArgs(ListViewDataItem item)
        {
            Item = item;
        }

        public ListViewDataItem Item { get; }
    }

    public delegate void ListViewItemEventHandler(object sender, ListViewItemEventArgs e);

    /// <summary>
    /// Unlike Telerik's, these args carry no Item, so an ItemCheckedChanging handler here cannot
    /// tell which item is about to change.
    /// </summary>
    public class ListViewItemCancelEventArgs : CancelEventArgs
    {
    }

    public delegate void ListViewItemCancelEventHandler(object sender, ListViewItemCancelEventArgs e);

    public class BaseListViewVisualItem : LightVisualElement
    {
        public ListViewDataItem Data { get; private set; }

        internal void Attach(ListViewDataItem data)
        {
            Data = data;
            SynchronizeProperties();
        }

        protected virtual void SynchronizeProperties()
        {
            Text = Data != null ? Data.DisplayText : "";
        }
    }

    public class SimpleListViewVisualItem : BaseListViewVisualItem
    {
    }

    public class ListViewVisualItemEventArgs : EventArgs
    {
        internal ListViewVisualItemEventArgs(BaseListViewVisualItem visualItem)
        {
            VisualItem = visualItem;
        }

        public BaseListViewVisualItem VisualItem { get; }
    }

    public delegate void ListViewVisualItemEventHandler(object sender, ListViewVisualItemEventArgs args);

    public class ListViewVisualItemCreatingEventArgs : EventArgs
    {
        public BaseListViewVisualItem VisualItem { get; set; }
    }

    public delegate void ListViewVisualItemCreatingEventHandler(object sender, ListViewVisualItemCreatingEventArgs args);

    public class RadListViewElement : LightVisualElement
    {
    }

    /// <summary>
    /// A ListView with one full-width column. A click on a check box raises the cancelable
    /// ItemCheckedChanging, then ItemCheckedChanged; check states set from code raise nothing.
    /// </summary>
    public class RadListView : ListView
    {
        private readonly ListViewDataItemCollection items;
        private readonly ColumnHeader column = new ColumnHeader();
        private RadListViewElement listViewElement;
        private string themeClassName;
        private bool syncing;

        public RadListView()
        {
            items = new ListViewDataItemCollection(this);
            View = View.Details;
            HeaderStyle = ColumnHeaderStyle.None;
            FullRowSelect = true;
            MultiSelect = false;
            Columns.Add(column);
            FitColumn();
        }

        public new ListViewDataItemCollection Items => items;

        public RadListViewElement ListViewElement => listViewElement ?? (listViewElement = new RadListViewElement { Host = this });

        public bool ShowCheckBoxes
        {
            get { return CheckBoxes; }
            set { CheckBoxes = value; }
        }

        public virtual string ThemeClassName
        {
            get { return themeClassName ?? GetType().FullName; }
            set { themeClassName = value; }
        }

        public event ListViewItemEventHandler ItemCheckedChanged;

        public event ListViewItemCancelEventHandler ItemCheckedChanging;

        /// <summary>
        /// Raised only once per item, right after the item is inserted; Telerik raises it again
        /// whenever a visual item is refreshed, for example on scrolling or a change of state.
        /// </summary>
        public event ListViewVisualItemEventHandler VisualItemFormatting;

        /// <summary>Supplies the visual item of an item; items with their own visual item are drawn through it.</summary>
        public event ListViewVisualItemCreatingEventHandler VisualItemCreating;

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            FitColumn();
        }

        private void FitColumn()
        {
            column.Width = Math.Max(20, ClientSize.Width - 4);
        }

        protected override void OnItemCheck(ItemCheckEventArgs ice)
        {
            base.OnItemCheck(ice);
            if (syncing || ice.NewValue == ice.CurrentValue)
            {
                return;
            }
            ListViewItemCancelEventArgs args = new ListViewItemCancelEventArgs();
            ItemCheckedChanging?.Invoke(this, args);
            if (args.Cancel)
            {
                ice.NewValue = ice.CurrentValue;
            }
        }

        protected override void OnItemChecked(ItemCheckedEventArgs e)
        {
            base.OnItemChecked(e);
            ListViewDataItem item = e.Item.Tag as ListViewDataItem;
            if (syncing || item == null)
            {
                return;
            }
            ToggleState state = e.Item.Checked ? ToggleState.On : ToggleState.Off;
            if (item.CheckState != state)
            {
                syncing = true;
                item.CheckState = state;
                syncing = false;
                ItemCheckedChanged?.Invoke(this, new ListViewItemEventArgs(item));
            }
        }

        internal void ShowCheckState(ListViewDataItem item)
        {
            if (item.View != null && item.View.Checked != (item.CheckState == ToggleState.On))
            {
                bool wasSyncing = syncing;
                syncing = true;
                item.View.Checked = item.CheckState == ToggleState.On;
                syncing = wasSyncing;
            }
        }

        internal void ItemInserted(int index, ListViewDataItem item)
        {
            item.Owner = this;
            item.View = new ListViewItem(item.DisplayText) { Tag = item };
            syncing = true;
            item.View.Checked = item.CheckState == ToggleState.On;
            base.Items.Insert(index, item.View);
            syncing = false;
            // One visual item is made for each data item and kept with it; Telerik creates visual
            // items only for the visible rows and reuses them for other items.
            ListViewVisualItemCreatingEventArgs args = new ListViewVisualItemCreatingEventArgs();
            VisualItemCreating?.Invoke(this, args);
            BaseListViewVisualItem visual = args.VisualItem ?? new SimpleListViewVisualItem();
            visual.Attach(item);
            item.VisualItem = visual;
            VisualItemFormatting?.Invoke(this, new ListViewVisualItemEventArgs(visual));
            if (args.VisualItem != null)
            {
                OwnerDraw = true;
                int height = ElementPainter.Measure(visual).Height;
                if (SmallImageList == null || SmallImageList.ImageSize.Height < height)
                {
                    // A list view takes its row height from the small image size.
                    SmallImageList = new ImageList { ImageSize = new Size(1, Math.Min(256, height)) };
                }
            }
        }

        protected override void OnDrawItem(DrawListViewItemEventArgs e)
        {
            ListViewDataItem item = e.Item.Tag as ListViewDataItem;
            if (item?.VisualItem == null || !OwnerDraw)
            {
                e.DrawDefault = true;
                return;
            }
            e.DrawBackground();
            bool selected = e.Item.Selected;
            if (selected)
            {
                e.Graphics.FillRectangle(SystemBrushes.Highlight, e.Bounds);
            }
            item.VisualItem.Attach(item);
            ElementPainter.Paint(e.Graphics, item.VisualItem, e.Bounds, selected ? SystemColors.HighlightText : ForeColor);
        }

        protected override void OnDrawSubItem(DrawListViewSubItemEventArgs e)
        {
            e.DrawDefault = !OwnerDraw;
        }

        internal void ItemRemoved(ListViewDataItem item)
        {
            syncing = true;
            base.Items.Remove(item.View);
            syncing = false;
            item.Owner = null;
            item.View = null;
        }

        internal void ItemsCleared()
        {
            syncing = true;
            base.Items.Clear();
            syncing = false;
        }
    }
}

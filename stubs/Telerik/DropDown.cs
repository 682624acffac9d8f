// Stand-in for Telerik UI for WinForms: a small working replacement built on WinForms; only the members this product calls.
// List items, the drop-down list (a ComboBox), the list control (a ListBox), their elements, popup and events.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Telerik.WinControls.Enumerations;
using Telerik.WinControls.Layouts;
using Telerik.WinControls.UI.Data;

namespace Telerik.WinControls.UI.Data
{
    public class PositionChangedEventArgs : EventArgs
    {
        internal PositionChangedEventArgs(int position)
        {
            Position = position;
        }

        /// <summary>
        /// Position is internal in this stub, so event handlers outside this assembly cannot read
        /// it; in Telerik, PositionChangedEventArgs.Position is public and carries the new index.
        /// </summary>
        internal int Position { get; }
    }

    public delegate void PositionChangedEventHandler(object sender, PositionChangedEventArgs e);

    public class PositionChangingCancelEventArgs : CancelEventArgs
    {
        internal PositionChangingCancelEventArgs(int position)
        {
            Position = position;
        }

        public int Position { get; }
    }

    public delegate void PositionChangingEventHandler(object sender, PositionChangingCancelEventArgs e);
}

namespace Telerik.WinControls.UI
{
    /// <summary>
    /// Only one of Telerik's sizing modes is defined here. Telerik also offers None, RightBottom
    /// and UpDown. DropDownSizingMode is only stored in this stub, whereas in Telerik it decides
    /// which edges of the popup the user can drag to resize it.
    /// </summary>
    public enum SizingMode { UpDownAndRightBottom }

    /// <summary>Names a synchronized property of a visual item.</summary>
    public class RadProperty
    {
        internal RadProperty(string name)
        {
            Name = name;
        }

        internal string Name { get; }
    }

    internal interface IListItemOwner
    {
        void ItemInserted(int index, RadListDataItem item);

        void ItemRemoved(int index, RadListDataItem item);

        void ItemsCleared();

        void ItemChanged(RadListDataItem item);
    }

    /// <summary>An item of a list: text, value and state; changes show in the control that lists it.</summary>
    public class RadListDataItem
    {
        private string text = "";
        private bool selected;

        public RadListDataItem()
        {
        }

        public RadListDataItem(string text)
        {
            this.text = text ?? "";
        }

        public RadListDataItem(string text, object value)
            : this(text)
        {
            Value = value;
        }

        /// <summary>
        /// Text has no setter in this stub, so an item's text is fixed once it is constructed; in
        /// Telerik, RadListDataItem.Text can be set and the list shows the new text.
        /// </summary>
        public string Text => text;

        public object Value { get; set; }

        public bool Enabled { get; set; } = true;

        public bool Selected
        {
            get { return selected; }
            set
            {
                if (selected != value)
                {
                    selected = value;
                    Collection?.Owner?.ItemChanged(this);
                }
            }
        }

        public Font Font => (Collection?.Owner as Control)?.Font ?? Control.DefaultFont;

        public object DataBoundItem { get; private set; }

        public RadListVisualItem VisualItem { get; internal set; }

        internal RadListDataItemCollection Collection { get; set; }

        internal void SetSelectedQuietly(bool value)
        {
            selected = value;
        }

        protected virtual void SetDataBoundItem(bool dataBinding, object value)
        {
            DataBoundItem = value;
        }

        public override string ToString()
        {
            return text;
        }
    }

    /// <summary>
    /// The items of a list. An item added here leaves the list it was in before. Strings are taken
    /// as item texts.
    /// </summary>
    public class RadListDataItemCollection : Collection<RadListDataItem>
    {
        internal RadListDataItemCollection()
        {
        }

        internal RadListDataItemCollection(IListItemOwner owner)
        {
            Owner = owner;
        }

        internal IListItemOwner Owner { get; }

        public void Add(string text)
        {
            Add(new RadListDataItem(text));
        }

        public void AddRange(IEnumerable<RadListDataItem> items)
        {
            foreach (RadListDataItem item in items.ToList())
            {
                Add(item);
            }
        }

        public void AddRange(IEnumerable<string> texts)
        {
            if (texts == null)
            {
                return;
            }
            foreach (string text in texts.ToList())
            {
                Add(text);
            }
        }

        public bool Contains(string text)
        {
            return this.Any(x => x.Text == text);
        }

        protected override void InsertItem(int index, RadListDataItem item)
        {
            if (item.Collection != null && item.Collection != this)
            {
                item.Collection.Remove(item);
            }
            base.InsertItem(index, item);
            item.Collection = this;
            Owner?.ItemInserted(index, item);
        }

        protected override void RemoveItem(int index)
        {
            RadListDataItem item = this[index];
            base.RemoveItem(index);
            item.Collection = null;
            Owner?.ItemRemoved(index, item);
        }

        protected override void SetItem(int index, RadListDataItem item)
        {
            RemoveItem(index);
            InsertItem(index, item);
        }

        protected override void ClearItems()
        {
            foreach (RadListDataItem item in this)
            {
                item.Collection = null;
            }
            base.ClearItems();
            Owner?.ItemsCleared();
        }
    }

    /// <summary>The visual item of a list item; its values are kept and synchronized from the data item.</summary>
    public class RadListVisualItem : LightVisualElement
    {
        public RadListDataItem Data { get; private set; }

        internal void Attach(RadListDataItem data)
        {
            Data = data;
            data.VisualItem = this;
            SynchronizeProperties();
        }

        protected virtual void SynchronizeProperties()
        {
            Text = Data != null ? Data.Text : "";
            PropertySynchronized(new RadProperty("Text"));
        }

        protected virtual void PropertySynchronized(RadProperty property)
        {
        }
    }

    /// <summary>
    /// This stub's args carry nothing. Telerik's StateChangedEventArgs has a ToggleState property
    /// that tells handlers the new state of the check box.
    /// </summary>
    public class StateChangedEventArgs : EventArgs
    {
    }

    public delegate void StateChangedEventHandler(object sender, StateChangedEventArgs args);

    /// <summary>A check box element: changing Checked raises ToggleStateChanged.</summary>
    public class RadCheckBoxElement : LightVisualElement
    {
        private bool isChecked;

        public bool Checked
        {
            get { return isChecked; }
            set
            {
                if (isChecked != value)
                {
                    isChecked = value;
                    ToggleStateChanged?.Invoke(this, new StateChangedEventArgs());
                }
            }
        }

        public event StateChangedEventHandler ToggleStateChanged;
    }

    public class CreatingVisualListItemEventArgs : EventArgs
    {
        public RadListVisualItem VisualItem { get; set; }
    }

    public delegate void CreatingVisualListItemEventHandler(object sender, CreatingVisualListItemEventArgs args);

    public class ListItemDataBoundEventArgs : EventArgs
    {
        /// <summary>
        /// Nothing in this stub ever sets NewItem, so it is always null; in Telerik it is the item
        /// that was just created from the data source.
        /// </summary>
        public RadListDataItem NewItem { get; }
    }

    public delegate void ListItemDataBoundEventHandler(object sender, ListItemDataBoundEventArgs args);

    public class VisualItemFormattingEventArgs : EventArgs
    {
        internal VisualItemFormattingEventArgs(RadListVisualItem visualItem)
        {
            VisualItem = visualItem;
        }

        public RadListVisualItem VisualItem { get; }
    }

    public delegate void VisualListItemFormattingEventHandler(object sender, VisualItemFormattingEventArgs args);

    /// <summary>The list part of a drop-down: item height, sorting of suggestions and visual item creation.</summary>
    public class RadListElement : LightVisualElement
    {
        /// <summary>
        /// SortStyle and ItemsSortComparer are only stored in this stub and never reorder anything;
        /// in Telerik, the list element sorts its items by them.
        /// </summary>
        public SortStyle SortStyle { get; set; }

        public IComparer<RadListDataItem> ItemsSortComparer { get; set; }

        public event CreatingVisualListItemEventHandler CreatingVisualItem;

        /// <summary>Makes the visual item of a data item, letting CreatingVisualItem supply its own.</summary>
        internal RadListVisualItem CreateVisualItem(object sender, RadListDataItem data, CreatingVisualListItemEventHandler controlHandler)
        {
            CreatingVisualListItemEventArgs args = new CreatingVisualListItemEventArgs();
            controlHandler?.Invoke(sender, args);
            CreatingVisualItem?.Invoke(this, args);
            RadListVisualItem visual = args.VisualItem ?? new RadListVisualItem();
            visual.Attach(data);
            return visual;
        }
    }

    public class RadTextBoxListElement : RadListElement
    {
    }

    public class RadPopupOpeningEventArgs : CancelEventArgs
    {
        internal RadPopupOpeningEventArgs(Point customLocation)
        {
            CustomLocation = customLocation;
        }

        public Point CustomLocation { get; }
    }

    /// <summary>
    /// This stub's args are empty. Telerik's RadPopupClosedEventArgs has a CloseReason that tells
    /// why the popup closed, for example a mouse click or a key.
    /// </summary>
    public class RadPopupClosedEventArgs : EventArgs
    {
    }

    public delegate void RadPopupClosedEventHandler(object sender, RadPopupClosedEventArgs args);

    /// <summary>
    /// The popup of a drop-down. Its layout holds the list element; when a RadHostItem is put into
    /// the layout instead, the popup shows that item's control.
    /// </summary>
    public class DropDownPopupForm : ToolStripDropDown
    {
        private readonly DockLayoutPanel sizingGripDockLayout = new DockLayoutPanel();
        private ToolStripControlHost host;

        internal DropDownPopupForm()
        {
            AutoClose = true;
            Padding = Padding.Empty;
        }

        public DockLayoutPanel SizingGripDockLayout => sizingGripDockLayout;

        internal Control HostedControl => sizingGripDockLayout.Children.OfType<RadHostItem>().Select(x => x.HostedControl).FirstOrDefault();

        internal void ShowHosted(Control owner, Size size)
        {
            Control control = HostedControl;
            if (host == null || host.Control != control)
            {
                Items.Clear();
                host = new ToolStripControlHost(control) { AutoSize = false, Margin = Padding.Empty, Padding = Padding.Empty };
                Items.Add(host);
            }
            control.Font = owner.Font;
            control.Size = size;
            host.Size = size;
            Show(owner, new Point(0, owner.Height));
            // The host can place its control off its top edge; the control belongs at the popup's corner.
            control.Location = Point.Empty;
        }
    }

    public class AutoCompleteSuggestHelper
    {
        public AutoCompleteSuggestHelper(RadDropDownListElement owner)
        {
        }

        /// <summary>The text typed so far.</summary>
        public string Filter { get; internal set; } = "";

        /// <summary>Whether an item is offered for the text typed so far.</summary>
        protected virtual bool DefaultFilter(RadListDataItem item)
        {
            return (item.Text ?? "").StartsWith(Filter, StringComparison.CurrentCultureIgnoreCase);
        }

        internal bool Matches(RadListDataItem item)
        {
            return DefaultFilter(item);
        }
    }

    /// <summary>The main element of a drop-down list: popup, list element and popup events.</summary>
    public class RadDropDownListElement : LightVisualElement
    {
        private readonly ComboBox owner;
        private readonly DropDownPopupForm popup = new DropDownPopupForm();
        private readonly RadListElement listElement = new RadListElement();

        internal RadDropDownListElement(ComboBox owner)
        {
            this.owner = owner;
            Host = owner;
            popup.SizingGripDockLayout.Children.Add(listElement);
            popup.Closed += (s, e) => RaisePopupClosed();
        }

        public AutoCompleteSuggestHelper AutoCompleteSuggest { get; set; }

        public Size DropDownMinSize { get; set; }

        public SizingMode DropDownSizingMode { get; set; }

        public int ItemHeight => owner.ItemHeight;

        public RadListElement ListElement => listElement;

        public object Popup => popup;

        public DropDownPopupForm PopupForm => popup;

        public event CancelEventHandler PopupOpening;

        public event EventHandler PopupOpened;

        public event RadPopupClosedEventHandler PopupClosed;

        internal event CancelEventHandler ControlPopupOpening;

        internal event EventHandler ControlPopupOpened;

        internal event RadPopupClosedEventHandler ControlPopupClosed;

        internal bool RaisePopupOpening()
        {
            RadPopupOpeningEventArgs args = new RadPopupOpeningEventArgs(owner.PointToScreen(new Point(0, owner.Height)));
            PopupOpening?.Invoke(this, args);
            ControlPopupOpening?.Invoke(this, args);
            return !args.Cancel;
        }

        internal void RaisePopupOpened()
        {
            PopupOpened?.Invoke(this, EventArgs.Empty);
            ControlPopupOpened?.Invoke(this, EventArgs.Empty);
        }

        internal void RaisePopupClosed()
        {
            PopupClosed?.Invoke(this, new RadPopupClosedEventArgs());
            ControlPopupClosed?.Invoke(this, new RadPopupClosedEventArgs());
        }
    }

    /// <summary>
    /// A ComboBox listing RadListDataItems. Selection changes raise the cancelable
    /// SelectedIndexChanging first; disabled items cannot be chosen. In DropDownList style typing is
    /// blocked, while Text may still show any text (a drop-down whose popup hosts a tree shows the
    /// chosen node this way). A RadHostItem put into the popup layout replaces the list by its control.
    /// </summary>
    public class RadDropDownList : ComboBox, IListItemOwner
    {
        private readonly RadListDataItemCollection items;
        private RootRadElement rootElement;
        private RadDropDownListElement dropDownListElement;
        private RadDropDownStyle dropDownStyle = RadDropDownStyle.DropDown;
        private string themeClassName;
        private int lastIndex = -1;
        private bool syncing;
        private bool hostedOpen;
        private bool openingCancelled;
        private int keyStep;
        private SuggestionPopup suggestions;

        public RadDropDownList()
        {
            items = new RadListDataItemCollection(this);
            base.DropDownStyle = ComboBoxStyle.DropDown;
            DisplayMember = "Text";
        }

        private RootRadElement RootElement
        {
            get
            {
                if (rootElement == null)
                {
                    rootElement = new RootRadElement(this);
                    dropDownListElement = new RadDropDownListElement(this);
                    dropDownListElement.ControlPopupOpening += (s, e) => PopupOpening?.Invoke(s, e);
                    dropDownListElement.ControlPopupOpened += (s, e) => PopupOpened?.Invoke(s, e);
                    dropDownListElement.ControlPopupClosed += (s, e) => PopupClosed?.Invoke(s, e);
                    dropDownListElement.PopupForm.Closed += (s, e) => hostedOpen = false;
                    rootElement.Children.Add(dropDownListElement);
                }
                return rootElement;
            }
        }

        public RadDropDownListElement DropDownListElement
        {
            get
            {
                if (dropDownListElement == null)
                {
                    RadElement root = RootElement;
                }
                return dropDownListElement;
            }
        }

        public virtual string ThemeClassName
        {
            get { return themeClassName ?? GetType().FullName; }
            set { themeClassName = value; }
        }

        public new RadListDataItemCollection Items => items;

        /// <summary>
        /// Setting this only records the style and leaves the base ComboBox editable. This stub
        /// imitates Telerik's read-only DropDownList style by swallowing key presses, plus Delete
        /// and Backspace, in OnKeyPress and OnKeyDown.
        /// </summary>
        public new RadDropDownStyle DropDownStyle
        {
            get { return dropDownStyle; }
            set { dropDownStyle = value; }
        }

        public new RadListDataItem SelectedItem
        {
            get { return SelectedIndex >= 0 && SelectedIndex < items.Count ? items[SelectedIndex] : null; }
            set { SelectedIndex = value == null ? -1 : items.IndexOf(value); }
        }

        public new object SelectedValue
        {
            get { return SelectedItem?.Value; }
            set
            {
                RadListDataItem item = items.FirstOrDefault(x => Equals(x.Value, value));
                SelectedIndex = item == null ? -1 : items.IndexOf(item);
            }
        }

        public RadAutoSizeMode AutoSizeMode { get; set; }

        /// <summary>
        /// CaseSensitive, SortStyle and NullText are only stored in this stub. In Telerik,
        /// SortStyle sorts the items, CaseSensitive governs text matching against items, and
        /// NullText is shown as a prompt while the control's text is empty.
        /// </summary>
        public bool CaseSensitive { get; set; }

        public SortStyle SortStyle { get; set; }

        public string NullText { get; set; }

        public SizingMode DropDownSizingMode
        {
            get { return DropDownListElement.DropDownSizingMode; }
            set { DropDownListElement.DropDownSizingMode = value; }
        }

        public new event PositionChangedEventHandler SelectedIndexChanged;

        public event PositionChangingEventHandler SelectedIndexChanging;

        public event CancelEventHandler PopupOpening;

        public event EventHandler PopupOpened;

        public event RadPopupClosedEventHandler PopupClosed;

        public event CreatingVisualListItemEventHandler CreatingVisualListItem;

        /// <summary>Raised for items made from a data source; this stand-in has no data binding, items come from code.</summary>
#pragma warning disable CS0067
        public event ListItemDataBoundEventHandler ItemDataBound;
#pragma warning restore CS0067

        /// <summary>Opens the list; before the control is shown there is nothing to open.</summary>
        public void ShowDropDown()
        {
            if (IsHandleCreated && Visible)
            {
                DroppedDown = true;
            }
        }

        public void CloseDropDown()
        {
            if (hostedOpen)
            {
                DropDownListElement.PopupForm.Close();
            }
            else if (IsHandleCreated && DroppedDown)
            {
                DroppedDown = false;
            }
        }

        protected virtual void OnSelectedIndexChanged(object sender, int newIndex)
        {
            SelectedIndexChanged?.Invoke(sender, new PositionChangedEventArgs(newIndex));
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            if (syncing)
            {
                return;
            }
            int newIndex = base.SelectedIndex;
            if (newIndex == lastIndex)
            {
                return;
            }
            RadListDataItem item = newIndex >= 0 && newIndex < items.Count ? items[newIndex] : null;
            if (item != null && !item.Enabled && keyStep != 0)
            {
                // Moving with the arrow keys passes over disabled items.
                int next = newIndex;
                do
                {
                    next += keyStep;
                }
                while (next >= 0 && next < items.Count && !items[next].Enabled);
                if (next >= 0 && next < items.Count && next != lastIndex)
                {
                    SetIndexQuietly(next);
                    newIndex = next;
                    item = items[next];
                }
            }
            bool cancel = item != null && !item.Enabled;
            if (!cancel)
            {
                PositionChangingCancelEventArgs args = new PositionChangingCancelEventArgs(newIndex);
                // While SelectedIndexChanging is raised the old item is still the selected one.
                SetIndexQuietly(lastIndex);
                SelectedIndexChanging?.Invoke(this, args);
                cancel = args.Cancel;
            }
            if (cancel)
            {
                SetIndexQuietly(lastIndex);
                return;
            }
            SetIndexQuietly(newIndex);
            lastIndex = newIndex;
            base.OnSelectedIndexChanged(e);
            OnSelectedIndexChanged(this, newIndex);
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            if (dropDownStyle == RadDropDownStyle.DropDownList)
            {
                e.Handled = true;
            }
            base.OnKeyPress(e);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (dropDownStyle == RadDropDownStyle.DropDownList && (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back))
            {
                e.Handled = e.SuppressKeyPress = true;
            }
            if (suggestions != null && suggestions.HandleKey(e))
            {
                return;
            }
            keyStep = e.KeyCode == Keys.Down ? 1 : e.KeyCode == Keys.Up ? -1 : 0;
            base.OnKeyDown(e);
            keyStep = 0;
        }

        protected override void OnTextUpdate(EventArgs e)
        {
            base.OnTextUpdate(e);
            AutoCompleteSuggestHelper helper = DropDownListElement.AutoCompleteSuggest;
            if (helper == null || AutoCompleteMode == AutoCompleteMode.None || dropDownStyle == RadDropDownStyle.DropDownList)
            {
                return;
            }
            helper.Filter = Text ?? "";
            List<RadListDataItem> matches = helper.Filter.Length == 0 ? new List<RadListDataItem>() : items.Where(helper.Matches).ToList();
            if (suggestions == null)
            {
                suggestions = new SuggestionPopup(this, item => SelectedItem = item);
            }
            suggestions.Show(matches, DropDownListElement.DropDownMinSize);
        }

        protected override void OnDropDown(EventArgs e)
        {
            RadDropDownListElement element = DropDownListElement;
            if (!element.RaisePopupOpening())
            {
                openingCancelled = true;
                BeginInvoke((Action)(() => DroppedDown = false));
                return;
            }
            base.OnDropDown(e);
            element.RaisePopupOpened();
            if (element.PopupForm.HostedControl != null)
            {
                hostedOpen = true;
                BeginInvoke((Action)(() =>
                {
                    DroppedDown = false;
                    Size size = new Size(Math.Max(Width, element.DropDownMinSize.Width), Math.Max(DropDownHeight, element.DropDownMinSize.Height));
                    element.PopupForm.ShowHosted(this, size);
                }));
            }
        }

        /// <summary>Items with their own visual item are drawn through it.</summary>
        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            base.OnDrawItem(e);
            if (e.Index >= 0 && e.Index < items.Count)
            {
                ElementPainter.DrawListItem(e, items[e.Index], ForeColor);
            }
        }

        /// <summary>An item picked with the mouse in the open list is clicked there as well (its check box toggles).</summary>
        protected override void OnSelectionChangeCommitted(EventArgs e)
        {
            base.OnSelectionChangeCommitted(e);
            Point p = PointToClient(Cursor.Position);
            if (DrawMode != DrawMode.Normal && p.Y > Height && SelectedItem != null)
            {
                ElementPainter.Click(SelectedItem.VisualItem, new Rectangle(0, 0, DropDownWidth, ItemHeight), new Point(p.X, ItemHeight / 2));
            }
        }

        protected override void OnDropDownClosed(EventArgs e)
        {
            base.OnDropDownClosed(e);
            if (!hostedOpen && !openingCancelled)
            {
                DropDownListElement.RaisePopupClosed();
            }
            openingCancelled = false;
        }

        private void SetIndexQuietly(int index)
        {
            syncing = true;
            base.SelectedIndex = index;
            syncing = false;
        }

        /// <summary>After a change of the items the selection follows its item; a change of index raises SelectedIndexChanged only.</summary>
        private void AfterItemsChanged()
        {
            int index = base.SelectedIndex;
            if (index != lastIndex)
            {
                lastIndex = index;
                OnSelectedIndexChanged(this, index);
            }
        }

        void IListItemOwner.ItemInserted(int index, RadListDataItem item)
        {
            RadListVisualItem visual = DropDownListElement.ListElement.CreateVisualItem(this, item, CreatingVisualListItem);
            syncing = true;
            base.Items.Insert(index, item);
            syncing = false;
            if (visual.GetType() != typeof(RadListVisualItem))
            {
                DrawMode = DrawMode.OwnerDrawFixed;
            }
            AfterItemsChanged();
        }

        void IListItemOwner.ItemRemoved(int index, RadListDataItem item)
        {
            syncing = true;
            base.Items.RemoveAt(index);
            syncing = false;
            AfterItemsChanged();
        }

        void IListItemOwner.ItemsCleared()
        {
            syncing = true;
            base.Items.Clear();
            syncing = false;
            AfterItemsChanged();
        }

        void IListItemOwner.ItemChanged(RadListDataItem item)
        {
            int index = items.IndexOf(item);
            if (index >= 0)
            {
                syncing = true;
                RefreshItem(index);
                syncing = false;
            }
        }
    }

    /// <summary>A ListBox listing RadListDataItems.</summary>
    public class RadListControl : ListBox, IListItemOwner, ISupportInitialize
    {
        private readonly RadListDataItemCollection items;
        private readonly RadListElement listElement = new RadListElement();
        private string themeClassName;
        private bool syncing;

        public RadListControl()
        {
            items = new RadListDataItemCollection(this);
            DisplayMember = "Text";
            IntegralHeight = false;
        }

        public new RadListDataItemCollection Items => items;

        public virtual string ThemeClassName
        {
            get { return themeClassName ?? GetType().FullName; }
            set { themeClassName = value; }
        }

        /// <summary>
        /// SortStyle is only stored in this stub and never reorders the items; in Telerik,
        /// RadListControl sorts its items by it.
        /// </summary>
        public SortStyle SortStyle { get; set; }

        public new RadListDataItem SelectedItem
        {
            get { return SelectedIndex >= 0 && SelectedIndex < items.Count ? items[SelectedIndex] : null; }
            set
            {
                if (value == null)
                {
                    ClearSelected();
                }
                else
                {
                    SelectedIndex = items.IndexOf(value);
                }
            }
        }

        public new IReadOnlyCollection<RadListDataItem> SelectedItems
        {
            get { return items.Where(x => x.Selected).ToList().AsReadOnly(); }
        }

        public event VisualListItemFormattingEventHandler VisualItemFormatting;

        public event CreatingVisualListItemEventHandler CreatingVisualListItem;

        public RadListDataItem FindItemExact(string text, bool caseSensitive)
        {
            StringComparison comparison = caseSensitive ? StringComparison.CurrentCulture : StringComparison.CurrentCultureIgnoreCase;
            return items.FirstOrDefault(x => string.Equals(x.Text, text, comparison));
        }

        public void SelectAll()
        {
            if (SelectionMode == SelectionMode.MultiSimple || SelectionMode == SelectionMode.MultiExtended)
            {
                for (int i = 0; i < items.Count; i++)
                {
                    SetSelected(i, true);
                }
            }
            else if (items.Count > 0)
            {
                SelectedIndex = 0;
            }
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            if (syncing)
            {
                return;
            }
            for (int i = 0; i < items.Count; i++)
            {
                items[i].SetSelectedQuietly(GetSelected(i));
            }
            base.OnSelectedIndexChanged(e);
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            base.OnDrawItem(e);
            if (e.Index >= 0 && e.Index < items.Count)
            {
                ElementPainter.DrawListItem(e, items[e.Index], ForeColor);
            }
        }

        /// <summary>A click on an item drawn by its visual item goes to the element under the mouse.</summary>
        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            int index = IndexFromPoint(e.Location);
            if (DrawMode != DrawMode.Normal && index >= 0 && index < items.Count)
            {
                ElementPainter.Click(items[index].VisualItem, GetItemRectangle(index), e.Location);
            }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        void IListItemOwner.ItemInserted(int index, RadListDataItem item)
        {
            // The visual item comes first: the list box may draw the item as soon as it holds it.
            RadListVisualItem visual = listElement.CreateVisualItem(this, item, CreatingVisualListItem);
            VisualItemFormatting?.Invoke(this, new VisualItemFormattingEventArgs(visual));
            syncing = true;
            base.Items.Insert(index, item);
            if (item.Selected)
            {
                SetSelected(index, true);
            }
            syncing = false;
            if (visual.GetType() != typeof(RadListVisualItem))
            {
                DrawMode = DrawMode.OwnerDrawFixed;
                ItemHeight = Math.Max(ItemHeight, ElementPainter.Measure(visual).Height);
            }
        }

        void IListItemOwner.ItemRemoved(int index, RadListDataItem item)
        {
            syncing = true;
            base.Items.RemoveAt(index);
            syncing = false;
            item.SetSelectedQuietly(false);
        }

        void IListItemOwner.ItemsCleared()
        {
            syncing = true;
            base.Items.Clear();
            syncing = false;
        }

        void IListItemOwner.ItemChanged(RadListDataItem item)
        {
            int index = items.IndexOf(item);
            if (index < 0)
            {
                return;
            }
            syncing = true;
            RefreshItem(index);
            if (GetSelected(index) != item.Selected)
            {
                SetSelected(index, item.Selected);
            }
            syncing = false;
        }
    }

    /// <summary>A small drop-down list of suggestions under a text control.</summary>
    internal class SuggestionPopup
    {
        private readonly Control owner;
        private readonly Action<RadListDataItem> accept;
        private readonly ToolStripDropDown popup = new ToolStripDropDown { AutoClose = true, Padding = Padding.Empty };
        private readonly ListBox list = new ListBox { IntegralHeight = false, DisplayMember = "Text", BorderStyle = BorderStyle.None };
        private readonly ToolStripControlHost host;

        internal SuggestionPopup(Control owner, Action<RadListDataItem> accept)
        {
            this.owner = owner;
            this.accept = accept;
            host = new ToolStripControlHost(list) { AutoSize = false, Margin = Padding.Empty, Padding = Padding.Empty };
            popup.Items.Add(host);
            list.MouseClick += (s, e) => Accept();
        }

        internal void Show(IList<RadListDataItem> matches, Size minSize)
        {
            if (matches.Count == 0)
            {
                popup.Close();
                return;
            }
            list.BeginUpdate();
            list.Items.Clear();
            list.Items.AddRange(matches.ToArray());
            list.SelectedIndex = 0;
            list.EndUpdate();
            Size size = new Size(Math.Max(owner.Width, minSize.Width), Math.Max(minSize.Height, Math.Min(8, matches.Count) * list.ItemHeight + 4));
            list.Font = owner.Font;
            list.Size = size;
            host.Size = size;
            if (!popup.Visible)
            {
                popup.Show(owner, new Point(0, owner.Height));
                // Mono gives a shown drop-down the keyboard; typing belongs to the text control.
                typeof(ToolStrip).GetProperty("KeyboardActive", BindingFlags.Instance | BindingFlags.NonPublic)?.SetValue(popup, false);
                owner.Focus();
            }
            list.Location = Point.Empty;
        }

        /// <summary>Moves through the suggestions with the arrow keys and takes one with Return.</summary>
        internal bool HandleKey(KeyEventArgs e)
        {
            if (!popup.Visible)
            {
                return false;
            }
            switch (e.KeyCode)
            {
                case Keys.Down:
                case Keys.Up:
                    int index = list.SelectedIndex + (e.KeyCode == Keys.Down ? 1 : -1);
                    list.SelectedIndex = Math.Max(0, Math.Min(list.Items.Count - 1, index));
                    e.Handled = true;
                    return true;
                case Keys.Return:
                    Accept();
                    e.Handled = e.SuppressKeyPress = true;
                    return true;
                case Keys.Escape:
                    popup.Close();
                    return false;
                default:
                    return false;
            }
        }

        private void Accept()
        {
            RadListDataItem item = list.SelectedItem as RadListDataItem;
            popup.Close();
            if (item != null)
            {
                accept(item);
            }
        }
    }
}

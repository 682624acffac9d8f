// Stand-in for Telerik UI for WinForms: a small working replacement built on WinForms; only the members this product calls.
// The page view: a Panel showing its pages through a WinForms TabControl.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Telerik.WinControls.UI
{
    public enum StripViewAlignment { Top, Left }

    [Flags]
    public enum StripViewButtons { None = 0, Scroll = 1 }

    /// <summary>
    /// Unlike Telerik's, these args carry no Page, so PageAdded and PageRemoved handlers cannot
    /// tell which page was added or removed.
    /// </summary>
    public class RadPageViewEventArgs : EventArgs
    {
    }

    /// <summary>
    /// Unlike Telerik's, these args carry no Page, so a SelectedPageChanging handler cannot see
    /// which page is about to be selected.
    /// </summary>
    public class RadPageViewCancelEventArgs : CancelEventArgs
    {
    }

    public class RadPageViewItemCreatingEventArgs : RadPageViewEventArgs
    {
        public RadPageViewItemCreatingEventArgs(RadPageViewPage page)
        {
            Page = page;
        }

        public RadPageViewPage Page { get; }

        public RadPageViewItem Item { get; set; }
    }

    /// <summary>A page: a TabPage of the page view's TabControl.</summary>
    public class RadPageViewPage : TabPage
    {
        /// <summary>
        /// Only stored: pages show no image here, while Telerik places a page's image by this
        /// value.
        /// </summary>
        public ContentAlignment ImageAlignment { get; set; }

        public ContentAlignment TextAlignment { get; set; }

        public RadPageViewItem Item { get; internal set; }
    }

    public class RadPageViewPageCollection : Collection<RadPageViewPage>
    {
        private readonly RadPageView owner;

        internal RadPageViewPageCollection(RadPageView owner)
        {
            this.owner = owner;
        }

        protected override void InsertItem(int index, RadPageViewPage item)
        {
            base.InsertItem(index, item);
            owner.PageInserted(index, item);
        }

        protected override void RemoveItem(int index)
        {
            RadPageViewPage item = this[index];
            base.RemoveItem(index);
            owner.PageRemovedAt(item);
        }

        protected override void SetItem(int index, RadPageViewPage item)
        {
            RemoveItem(index);
            InsertItem(index, item);
        }

        protected override void ClearItems()
        {
            while (Count > 0)
            {
                RemoveItem(Count - 1);
            }
        }
    }

    public class RadPageViewContentAreaElement : LightVisualElement
    {
    }

    public class RadPageViewElement : LightVisualElement
    {
        private RadPageViewContentAreaElement contentArea;

        public RadPageViewContentAreaElement ContentArea => contentArea;

        protected override void CreateChildElements()
        {
            contentArea = new RadPageViewContentAreaElement();
            Children.Add(contentArea);
        }
    }

    /// <summary>The container of the tab items; collapsing it hides the tabs.</summary>
    public class StripViewItemContainer : LightVisualElement
    {
        internal Action VisibilityChanged { get; set; }

        internal override void OnVisibilityChanged()
        {
            VisibilityChanged?.Invoke();
        }
    }

    public class RadPageViewStripElement : RadPageViewElement
    {
        private readonly StripViewItemContainer itemContainer = new StripViewItemContainer();
        private readonly TabControl tabs;

        internal RadPageViewStripElement(TabControl tabs)
        {
            this.tabs = tabs;
            Children.Add(itemContainer);
        }

        public StripViewItemContainer ItemContainer => itemContainer;

        /// <summary>
        /// Only stored: no strip buttons are added here, whereas in Telerik this value chooses the
        /// buttons shown on the strip.
        /// </summary>
        public StripViewButtons StripButtons { get; set; }

        public StripViewAlignment StripAlignment
        {
            get { return tabs.Alignment == TabAlignment.Left ? StripViewAlignment.Left : StripViewAlignment.Top; }
            set
            {
                tabs.Multiline = value == StripViewAlignment.Left;
                tabs.Alignment = value == StripViewAlignment.Left ? TabAlignment.Left : TabAlignment.Top;
            }
        }
    }

    public class RadPageViewItem : LightVisualElement
    {
        public RadPageViewPage Page { get; internal set; }
    }

    public class RadPageViewStripItem : RadPageViewItem
    {
    }

    /// <summary>
    /// Pages shown by a WinForms TabControl that fills the control. Changing the page raises the
    /// cancelable SelectedPageChanging (while the old page is still selected), then SelectedPageChanged. When the strip's item container is
    /// collapsed the tab row is moved out of sight.
    /// </summary>
    public class RadPageView : RadControl
    {
        private readonly TabControl tabs = new TabControl();
        private readonly RadPageViewPageCollection pages;
        private bool syncing;

        public RadPageView()
        {
            pages = new RadPageViewPageCollection(this);
            tabs.Deselecting += Tabs_Deselecting;
            tabs.SelectedIndexChanged += Tabs_SelectedIndexChanged;
            tabs.DrawItem += Tabs_DrawItem;
            Controls.Add(tabs);
            LayoutTabs();
        }

        public RadPageViewPageCollection Pages => pages;

        public RadPageViewElement ViewElement => (RadPageViewElement)GetChildAt(0);

        /// <summary>
        /// Read-only here; Telerik also lets code select a page by setting SelectedPage.
        /// </summary>
        public RadPageViewPage SelectedPage => tabs.SelectedTab as RadPageViewPage;

        public event EventHandler<RadPageViewEventArgs> PageAdded;

        public event EventHandler<RadPageViewEventArgs> PageRemoved;

        public event EventHandler SelectedPageChanged;

        public event EventHandler<RadPageViewCancelEventArgs> SelectedPageChanging;

        /// <summary>Supplies the tab item of a new page; tabs with their own item are drawn through it.</summary>
        public event EventHandler<RadPageViewItemCreatingEventArgs> ItemCreating;

        protected internal override void CreateChildItems(RadElement parent)
        {
            RadPageViewStripElement strip = new RadPageViewStripElement(tabs);
            strip.ItemContainer.VisibilityChanged = LayoutTabs;
            parent.Children.Add(strip);
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            LayoutTabs();
        }

        /// <summary>Fills the content area with the tabs; with the item container collapsed the tab row is shifted above the visible area.</summary>
        private void LayoutTabs()
        {
            Rectangle area = DisplayRectangle;
            bool collapsed = ((RadPageViewStripElement)ViewElement).ItemContainer.Visibility != ElementVisibility.Visible;
            if (collapsed && tabs.TabCount > 0 && tabs.Alignment == TabAlignment.Top)
            {
                int header = Math.Max(tabs.GetTabRect(0).Bottom, tabs.Font.Height + 6) + 2;
                tabs.SetBounds(area.X - 2, area.Y - header, area.Width + 4, area.Height + header + 2);
            }
            else
            {
                tabs.SetBounds(area.X, area.Y, area.Width, area.Height);
            }
        }

        private void Tabs_Deselecting(object sender, TabControlCancelEventArgs e)
        {
            if (syncing)
            {
                return;
            }
            RadPageViewCancelEventArgs args = new RadPageViewCancelEventArgs();
            SelectedPageChanging?.Invoke(this, args);
            e.Cancel = args.Cancel;
        }

        private void Tabs_SelectedIndexChanged(object sender, EventArgs e)
        {
            SelectedPageChanged?.Invoke(this, EventArgs.Empty);
        }

        private void Tabs_DrawItem(object sender, DrawItemEventArgs e)
        {
            RadPageViewItem item = e.Index >= 0 && e.Index < tabs.TabCount ? (tabs.TabPages[e.Index] as RadPageViewPage)?.Item : null;
            if (item == null)
            {
                return;
            }
            Size size = tabs.ItemSize;
            foreach (RadPageViewPage page in pages)
            {
                page.Item.Text = page.Text;
                page.Item.TextAlignment = page.TextAlignment;
                Size need = ElementPainter.Measure(page.Item) + new Size(12, 6);
                size = new Size(Math.Max(size.Width, need.Width), Math.Max(size.Height, need.Height));
            }
            if (size != tabs.ItemSize)
            {
                tabs.ItemSize = size;
                tabs.Invalidate();
                return;
            }
            e.Graphics.FillRectangle((e.State & DrawItemState.Selected) != 0 ? SystemBrushes.Window : SystemBrushes.Control, e.Bounds);
            ElementPainter.Paint(e.Graphics, item, Rectangle.Inflate(e.Bounds, -4, -2), tabs.ForeColor);
        }

        internal void PageInserted(int index, RadPageViewPage page)
        {
            RadPageViewItemCreatingEventArgs args = new RadPageViewItemCreatingEventArgs(page);
            ItemCreating?.Invoke(this, args);
            page.Item = args.Item ?? new RadPageViewStripItem();
            page.Item.Page = page;
            page.Item.Text = page.Text;
            if (args.Item != null)
            {
                tabs.DrawMode = TabDrawMode.OwnerDrawFixed;
                tabs.SizeMode = TabSizeMode.Fixed;
            }
            syncing = true;
            tabs.TabPages.Insert(index, page);
            syncing = false;
            PageAdded?.Invoke(this, new RadPageViewEventArgs());
            LayoutTabs();
        }

        internal void PageRemovedAt(RadPageViewPage page)
        {
            syncing = true;
            tabs.TabPages.Remove(page);
            syncing = false;
            PageRemoved?.Invoke(this, new RadPageViewEventArgs());
            LayoutTabs();
        }
    }
}

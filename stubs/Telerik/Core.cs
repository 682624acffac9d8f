// Stand-in for Telerik UI for WinForms: a small working replacement built on WinForms; only the members this product calls.
// Core: the element tree (plain objects that keep the values set on them), the Panel-based RadControl,
// shared enums, event args and the small namespaces that are only imported.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Telerik.WinControls
{
    public enum ElementVisibility { Visible, Collapsed }

    public enum BorderBoxStyle { SingleBorder, FourBorders }

    public enum GradientStyles { Solid, Linear }

    public enum RadDropDownStyle { DropDown, DropDownList }

    public enum RadMessageIcon { None, Info, Question, Exclamation, Error }

    public class ChildrenChangedEventArgs : EventArgs
    {
    }

    public delegate void ChildrenChangedEventHandler(object sender, ChildrenChangedEventArgs e);

    public class TextChangingEventArgs : CancelEventArgs
    {
        internal TextChangingEventArgs(string newValue)
        {
            NewValue = newValue;
        }

        public string NewValue { get; }
    }

    public delegate void TextChangingEventHandler(object sender, TextChangingEventArgs e);

    /// <summary>Theme names are kept; there is no theming engine.</summary>
    public class ThemeResolutionService
    {
        public static string ApplicationThemeName { get; set; }
    }

    /// <summary>Shape of an element; kept, not drawn.</summary>
    public class ElementShape
    {
    }

    public class RoundRectShape : ElementShape
    {
        public RoundRectShape(int radius)
        {
            Radius = radius;
        }

        internal int Radius { get; }
    }

    /// <summary>The children of an element; adding sets the parent and raises ChildrenChanged on the owner.</summary>
    public class RadElementCollection : Collection<RadElement>
    {
        private readonly RadElement owner;

        internal RadElementCollection(RadElement owner)
        {
            this.owner = owner;
        }

        protected override void InsertItem(int index, RadElement item)
        {
            base.InsertItem(index, item);
            Attach(item);
        }

        protected override void SetItem(int index, RadElement item)
        {
            Detach(this[index]);
            base.SetItem(index, item);
            Attach(item);
        }

        protected override void RemoveItem(int index)
        {
            RadElement item = this[index];
            base.RemoveItem(index);
            Detach(item);
        }

        protected override void ClearItems()
        {
            List<RadElement> old = new List<RadElement>(this);
            base.ClearItems();
            foreach (RadElement item in old)
            {
                Detach(item);
            }
        }

        private void Attach(RadElement item)
        {
            if (item != null)
            {
                item.Parent = owner;
                item.NotifyLoaded();
            }
            owner.OnChildrenChanged();
        }

        private void Detach(RadElement item)
        {
            if (item != null && item.Parent == owner)
            {
                item.Parent = null;
            }
            owner.OnChildrenChanged();
        }
    }

    /// <summary>
    /// A node of the element tree. Elements are plain objects: they keep the values set on them and
    /// return them; the WinForms control that owns the tree does the drawing.
    /// </summary>
    public class RadElement
    {
        private readonly RadElementCollection children;
        private ElementVisibility visibility;
        private bool loaded;

        public RadElement()
        {
            children = new RadElementCollection(this);
            InitializeFields();
            CreateChildElements();
        }

        public RadElement Parent { get; internal set; }

        public RadElementCollection Children => children;

        public Padding Margin { get; set; }

        public Padding Padding { get; set; }

        public ContentAlignment Alignment { get; set; }

        public bool AutoSize { get; set; } = true;

        public bool StretchHorizontally { get; set; } = true;

        public bool StretchVertically { get; set; } = true;

        public bool NotifyParentOnMouseInput { get; set; }

        public bool ShouldHandleMouseInput { get; set; } = true;

        public bool CaptureOnMouseDown { get; set; }

        public Size MinSize { get; set; }

        public bool Enabled { get; set; } = true;

        public object Tag { get; set; }

        public ElementShape Shape { get; set; }

        public string AccessibleName { get; set; }

        public string AccessibleDescription { get; set; }

        public ElementVisibility Visibility
        {
            get { return visibility; }
            set
            {
                if (visibility != value)
                {
                    visibility = value;
                    OnVisibilityChanged();
                }
            }
        }

        /// <summary>The tree of the control that hosts this element, or null for an element not shown by a control.</summary>
        public virtual ComponentThemableElementTree ElementTree => Parent?.ElementTree;

        internal RectangleF Bounds { get; private set; }

        public event EventHandler Click;

        // Mouse input over elements is not tracked in this stand-in (controls get the mouse events).
#pragma warning disable CS0067
        public event EventHandler MouseEnter;

        public event EventHandler MouseLeave;
#pragma warning restore CS0067

        public event ChildrenChangedEventHandler ChildrenChanged;

        protected virtual Type ThemeEffectiveType => GetType();

        /// <summary>All descendants of the given type, depth first.</summary>
        public List<RadElement> GetChildrenByType(Type type)
        {
            List<RadElement> result = new List<RadElement>();
            CollectByType(type, result);
            return result;
        }

        private void CollectByType(Type type, List<RadElement> result)
        {
            foreach (RadElement child in children)
            {
                if (type.IsInstanceOfType(child))
                {
                    result.Add(child);
                }
                child.CollectByType(type, result);
            }
        }

        /// <summary>Keeps the final bounds of the element and lets the element arrange its children.</summary>
        public void Arrange(RectangleF finalRect)
        {
            Bounds = finalRect;
            ArrangeOverride(finalRect.Size);
        }

        protected virtual void InitializeFields()
        {
        }

        protected virtual void CreateChildElements()
        {
        }

        protected virtual void OnLoaded()
        {
        }

        /// <summary>The size the element wants: its minimum size, grown to fit the children laid out in a row.</summary>
        protected virtual SizeF MeasureOverride(SizeF availableSize)
        {
            float width = MinSize.Width;
            float height = MinSize.Height;
            foreach (RadElement child in children)
            {
                SizeF size = child.MeasureOverride(availableSize);
                width = Math.Max(width, size.Width + child.Margin.Horizontal);
                height = Math.Max(height, size.Height + child.Margin.Vertical);
            }
            return new SizeF(width + Padding.Horizontal, height + Padding.Vertical);
        }

        protected virtual SizeF ArrangeOverride(SizeF finalSize)
        {
            return finalSize;
        }

        internal virtual void OnVisibilityChanged()
        {
        }

        internal void OnChildrenChanged()
        {
            ChildrenChanged?.Invoke(this, new ChildrenChangedEventArgs());
        }

        internal void NotifyLoaded()
        {
            if (!loaded)
            {
                loaded = true;
                OnLoaded();
            }
        }

        internal void RaiseClick()
        {
            Click?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// An element with colours and font. When it is the main element of a control (Host set), the
    /// colours, font and text go to that control, so setting them takes visible effect.
    /// </summary>
    public class VisualElement : RadElement
    {
        private Color backColor = Color.Empty;
        private Color foreColor = Color.Empty;
        private Font font;

        internal Control Host { get; set; }

        public Color BackColor
        {
            get { return Host != null ? Host.BackColor : backColor; }
            set
            {
                backColor = value;
                if (Host != null)
                {
                    try
                    {
                        Host.BackColor = value;
                    }
                    catch (ArgumentException)
                    {
                        // The control does not take transparent colours; the value is kept here.
                    }
                }
            }
        }

        public Color ForeColor
        {
            get { return Host != null ? Host.ForeColor : foreColor; }
            set
            {
                foreColor = value;
                if (Host != null)
                {
                    Host.ForeColor = value;
                }
                else
                {
                    // A part of a control's main element (its border, say) shows on that control.
                    (Parent as VisualElement)?.Host?.Invalidate();
                }
            }
        }

        public Font Font
        {
            get { return Host != null ? Host.Font : (font ?? Control.DefaultFont); }
            set
            {
                font = value;
                if (Host != null)
                {
                    Host.Font = value;
                }
            }
        }
    }

    public class RadItem : VisualElement
    {
        private string text = "";

        public string Text
        {
            get { return Host != null ? Host.Text : text; }
            set
            {
                text = value ?? "";
                if (Host != null)
                {
                    Host.Text = text;
                }
                OnTextChanged();
            }
        }

        private static ToolTip hostToolTips;
        private string toolTipText;

        /// <summary>On the main element of a control the tool tip shows on that control.</summary>
        public string ToolTipText
        {
            get { return toolTipText; }
            set
            {
                toolTipText = value;
                if (Host != null)
                {
                    (hostToolTips ?? (hostToolTips = new ToolTip { ShowAlways = true })).SetToolTip(Host, value);
                }
            }
        }

        public void PerformClick()
        {
            OnClick();
        }

        internal virtual void OnClick()
        {
            RaiseClick();
        }

        internal virtual void OnTextChanged()
        {
        }
    }

    /// <summary>The root of a control's element tree.</summary>
    public class RootRadElement : RadItem
    {
        private readonly ComponentThemableElementTree tree;

        internal RootRadElement(Control control)
        {
            tree = new ComponentThemableElementTree(control);
        }

        public override ComponentThemableElementTree ElementTree => tree;

        public StringAlignment StringAlignment { get; set; }

        public bool ApplyShapeToControl { get; set; }
    }

    /// <summary>The element tree of a control: the control itself and hit testing by the control.</summary>
    public class ComponentThemableElementTree
    {
        internal ComponentThemableElementTree(Control control)
        {
            Control = control;
        }

        public Control Control { get; }

        internal Func<Point, RadElement> HitTest { get; set; }

        public RadElement GetElementAtPoint(Point point)
        {
            return HitTest?.Invoke(point);
        }
    }

    /// <summary>An element that shows a WinForms control (used to put a control into a popup).</summary>
    public class RadHostItem : RadItem
    {
        public RadHostItem(Control control)
        {
            HostedControl = control;
        }

        internal Control HostedControl { get; }
    }

    /// <summary>
    /// Base of the Panel-like controls (RadPanel, SplitPanel, RadScrollablePanel...): a Panel with a
    /// root element, a theme class name and ISupportInitialize for designer code.
    /// </summary>
    public class RadControl : Panel, ISupportInitialize
    {
        private RootRadElement rootElement;
        private string themeClassName;

        public RadControl()
        {
            SetStyle(ControlStyles.ResizeRedraw, true);
        }

        public RootRadElement RootElement
        {
            get
            {
                if (rootElement == null)
                {
                    rootElement = new RootRadElement(this);
                    rootElement.Host = this;
                    CreateChildItems(rootElement);
                }
                return rootElement;
            }
        }

        public virtual string ThemeClassName
        {
            get { return themeClassName ?? GetType().FullName; }
            set { themeClassName = value; }
        }

        public bool EnableTheming { get; set; } = true;

        public RadElement GetChildAt(int index)
        {
            return RootElement.Children[index];
        }

        /// <summary>Builds the handle and lays the control out at the given size before it is shown.</summary>
        public void LoadElementTree(Size desiredSize)
        {
            Size = desiredSize;
            CreateControl();
            PerformLayout();
        }

        public void SuspendUpdate()
        {
            SuspendLayout();
        }

        public void ResumeUpdate()
        {
            ResumeLayout(true);
            Invalidate(true);
        }

        public void BeginInit()
        {
            SuspendLayout();
        }

        public void EndInit()
        {
            ResumeLayout(true);
        }

        /// <summary>Adds the control's main elements under the root element.</summary>
        protected internal virtual void CreateChildItems(RadElement parent)
        {
        }
    }

    /// <summary>Message boxes shown through WinForms' MessageBox; returns the button pressed.</summary>
    public class RadMessageBox
    {
        /// <summary>The form a message box is shown for while it is open; cleared by ResetMessageBox through reflection.</summary>
        private static Form radMessageBoxForm;

        public static DialogResult Show(IWin32Window owner, string text)
        {
            return Show(owner, text, "", MessageBoxButtons.OK, RadMessageIcon.None);
        }

        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons)
        {
            return Show(null, text, caption, buttons, RadMessageIcon.None);
        }

        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, RadMessageIcon icon)
        {
            return Show(null, text, caption, buttons, icon);
        }

        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, RadMessageIcon icon)
        {
            radMessageBoxForm = (owner as Control)?.FindForm() ?? Form.ActiveForm;
            try
            {
                return MessageBox.Show(owner, text ?? "", caption ?? "", buttons, ToMessageBoxIcon(icon));
            }
            finally
            {
                radMessageBoxForm = null;
            }
        }

        private static MessageBoxIcon ToMessageBoxIcon(RadMessageIcon icon)
        {
            switch (icon)
            {
                case RadMessageIcon.Info: return MessageBoxIcon.Information;
                case RadMessageIcon.Question: return MessageBoxIcon.Question;
                case RadMessageIcon.Exclamation: return MessageBoxIcon.Exclamation;
                case RadMessageIcon.Error: return MessageBoxIcon.Error;
                default: return MessageBoxIcon.None;
            }
        }
    }
}

namespace Telerik.WinControls.Enumerations
{
    public enum ToggleState { Off, On, Indeterminate }

    public enum SortStyle { None, Manual }

    public enum TickStyles { BottomRight }
}

namespace Telerik.WinControls.Data
{
    public enum FilterOperator
    {
        None,
        IsLike,
        IsNotLike,
        IsLessThan,
        IsLessThanOrEqualTo,
        IsEqualTo,
        IsGreaterThanOrEqualTo,
        IsGreaterThan,
        StartsWith,
        EndsWith,
        Contains,
        NotContains,
        IsNull,
        IsNotNull,
        IsContainedIn,
    }

    public class NotifyCollectionChangedEventArgs : EventArgs
    {
        internal NotifyCollectionChangedEventArgs(IList newItems)
        {
            NewItems = newItems;
        }

        public IList NewItems { get; }
    }

    public delegate void NotifyCollectionChangedEventHandler(object sender, NotifyCollectionChangedEventArgs e);
}

namespace Telerik.WinControls.Themes
{
    /// <summary>A theme component; only its name is kept (no theming engine).</summary>
    public class Windows7Theme : Component
    {
        public string ThemeName => "Windows7";
    }
}

namespace Telerik.WinControls.Localization
{
    // Imported by product files without using any of its types; this keeps the namespace present.
    internal static class NamespaceMarker
    {
    }
}

namespace Telerik.WinControls.GridView
{
    // Imported by product files without using any of its types; this keeps the namespace present.
    internal static class NamespaceMarker
    {
    }
}

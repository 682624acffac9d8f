// Stand-in for Telerik UI for WinForms: a small working replacement built on WinForms; only the members this product calls.
// Menu items, the context menu (a ContextMenuStrip), the drop-down button and the split button.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Telerik.WinControls.Primitives;

namespace Telerik.WinControls.UI
{
    public enum DropDownButtonArrowPosition { Right }

    public class RadItemOwnerCollection : Collection<RadItem>
    {
    }

    public class RadMenuItemBase : RadItem
    {
    }

    /// <summary>A menu item; it is shown through a ToolStripMenuItem whose clicks come back as Click.</summary>
    public class RadMenuItem : RadMenuItemBase
    {
        private ToolStripMenuItem view;

        public RadMenuItem()
        {
        }

        public RadMenuItem(string text)
        {
            Text = text;
        }

        public bool CheckOnClick { get; set; }

        /// <summary>Shown at the right of the item, where a shortcut is.</summary>
        public string HintText { get; set; }

        /// <summary>The ToolStripMenuItem showing this item, brought up to date.</summary>
        internal ToolStripMenuItem View
        {
            get
            {
                if (view == null)
                {
                    view = new ToolStripMenuItem();
                    view.Click += (s, e) => PerformClick();
                }
                view.Text = Text;
                view.Enabled = Enabled;
                view.CheckOnClick = CheckOnClick;
                view.ToolTipText = ToolTipText;
                view.ShortcutKeyDisplayString = HintText;
                // Mono lays the hint over the end of the text: room for it once more.
                view.Padding = new Padding(0, 0, string.IsNullOrEmpty(HintText) ? 0 : TextRenderer.MeasureText(HintText, view.Font).Width, 0);
                return view;
            }
        }
    }

    /// <summary>A ContextMenuStrip whose content is its RadItems, put in each time it opens.</summary>
    public class RadDropDownMenu : ContextMenuStrip
    {
        private readonly RadItemOwnerCollection items = new RadItemOwnerCollection();

        public new RadItemOwnerCollection Items => items;

        protected override void OnOpening(CancelEventArgs e)
        {
            base.Items.Clear();
            foreach (RadItem item in items)
            {
                RadMenuItem menuItem = item as RadMenuItem;
                if (menuItem != null)
                {
                    base.Items.Add(menuItem.View);
                }
                else
                {
                    // Any RadItem that is not a RadMenuItem appears here only as a text label,
                    // whereas Telerik shows the item itself, such as a separator line.
                    base.Items.Add(new ToolStripLabel(item.Text));
                }
            }
            base.OnOpening(e);
        }
    }

    /// <summary>A context menu shown at a point of a control; DropDownOpening may cancel it.</summary>
    public class RadContextMenu : Component
    {
        private readonly RadDropDownMenu dropDown = new RadDropDownMenu();
        private Point requestedLocation;

        public RadContextMenu()
        {
            dropDown.Opening += (s, e) =>
            {
                RadPopupOpeningEventArgs args = new RadPopupOpeningEventArgs(requestedLocation);
                DropDownOpening?.Invoke(this, args);
                e.Cancel = args.Cancel || dropDown.Items.Count == 0;
            };
            dropDown.Opened += (s, e) => DropDownOpened?.Invoke(this, EventArgs.Empty);
            dropDown.Closed += (s, e) => DropDownClosed?.Invoke(this, EventArgs.Empty);
        }

        public RadItemOwnerCollection Items => dropDown.Items;

        public RadDropDownMenu DropDown => dropDown;

        public event CancelEventHandler DropDownOpening;

        public event EventHandler DropDownOpened;

        public event EventHandler DropDownClosed;

        public void Show(Control control, Point point)
        {
            requestedLocation = control.PointToScreen(point);
            dropDown.Show(control, point);
        }

        public void Show(Control control, int x, int y)
        {
            Show(control, new Point(x, y));
        }
    }

    public class RadArrowButtonElement : FilledBorderedElement
    {
    }

    public class RadDropDownButtonElement : LightVisualElement
    {
        private RadButtonElement actionButton;
        private RadArrowButtonElement arrowButton;
        private BorderPrimitive border;
        private FillPrimitive buttonSeparator;

        public RadButtonElement ActionButton => actionButton;

        public RadArrowButtonElement ArrowButton => arrowButton;

        public BasePrimitive BorderElement => border;

        public FillPrimitive ButtonSeparator => buttonSeparator;

        public DropDownButtonArrowPosition ArrowPosition { get; set; }

        public RadDropDownMenu DropDownMenu { get; internal set; }

        public event CancelEventHandler DropDownOpening;

        public event EventHandler DropDownOpened;

        protected override void CreateChildElements()
        {
            border = new BorderPrimitive();
            actionButton = new RadButtonElement();
            buttonSeparator = new FillPrimitive();
            arrowButton = new RadArrowButtonElement();
            Children.Add(border);
            Children.Add(actionButton);
            Children.Add(buttonSeparator);
            Children.Add(arrowButton);
        }

        internal bool RaiseDropDownOpening(Point location)
        {
            RadPopupOpeningEventArgs args = new RadPopupOpeningEventArgs(location);
            DropDownOpening?.Invoke(this, args);
            return !args.Cancel;
        }

        internal void RaiseDropDownOpened()
        {
            DropDownOpened?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>A Button with an arrow that opens its Items as a menu.</summary>
    public class RadDropDownButton : Button
    {
        internal const int ArrowWidth = 16;
        private readonly RadDropDownMenu menu = new RadDropDownMenu();
        private RadDropDownButtonElement dropDownButtonElement;
        private string themeClassName;
        private int mouseDownX = -1;

        public RadDropDownButton()
        {
            Padding = new Padding(0, 0, ArrowWidth, 0);
            menu.Closed += (s, e) => DropDownClosed?.Invoke(this, EventArgs.Empty);
        }

        public RadDropDownButtonElement DropDownButtonElement
        {
            get
            {
                if (dropDownButtonElement == null)
                {
                    dropDownButtonElement = new RadDropDownButtonElement();
                    dropDownButtonElement.Host = this;
                    dropDownButtonElement.DropDownMenu = menu;
                    dropDownButtonElement.ActionButton.Host = this;
                }
                return dropDownButtonElement;
            }
        }

        public RadItemOwnerCollection Items => menu.Items;

        public virtual string ThemeClassName
        {
            get { return themeClassName ?? GetType().FullName; }
            set { themeClassName = value; }
        }

        public event EventHandler DropDownClosed;

        /// <summary>Whether a click on the button part (not the arrow) opens the menu too.</summary>
        internal virtual bool ActionOpensMenu => true;

        internal virtual void PerformAction()
        {
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            mouseDownX = e.X;
            base.OnMouseDown(e);
        }

        protected override void OnClick(EventArgs e)
        {
            bool onArrow = mouseDownX >= Width - ArrowWidth;
            mouseDownX = -1;
            base.OnClick(e);
            if (onArrow || ActionOpensMenu)
            {
                OpenMenu();
            }
            else
            {
                PerformAction();
            }
        }

        private void OpenMenu()
        {
            Point location = PointToScreen(new Point(0, Height));
            if (Items.Count == 0 || !DropDownButtonElement.RaiseDropDownOpening(location))
            {
                return;
            }
            menu.Show(this, new Point(0, Height));
            DropDownButtonElement.RaiseDropDownOpened();
        }

        protected override void OnPaint(PaintEventArgs pevent)
        {
            base.OnPaint(pevent);
            int x = Width - ArrowWidth / 2 - 4;
            int y = Height / 2 - 2;
            using (SolidBrush brush = new SolidBrush(Enabled ? ForeColor : SystemColors.GrayText))
            {
                pevent.Graphics.FillPolygon(brush, new[] { new Point(x, y), new Point(x + 8, y), new Point(x + 4, y + 4) });
            }
        }
    }

    /// <summary>A drop-down button whose button part runs the default item and whose arrow opens the menu.</summary>
    public class RadSplitButton : RadDropDownButton
    {
        public RadItem DefaultItem { get; set; }

        internal override bool ActionOpensMenu => false;

        internal override void PerformAction()
        {
            DefaultItem?.PerformClick();
        }
    }
}

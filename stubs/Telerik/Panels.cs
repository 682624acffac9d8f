// Stand-in for Telerik UI for WinForms: a small working replacement built on WinForms; only the members this product calls.
// Panels, labels, buttons, radio buttons, the scrollable panel, the form and the progress bar.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Telerik.WinControls.Layouts;
using Telerik.WinControls.Primitives;

namespace Telerik.WinControls.UI
{
    /// <summary>
    /// Gives the product's Telerik panels, label, button, radio button, form and progress bar as
    /// WinForms controls or RadControls that carry a small element tree. Each tree is built lazily:
    /// the element getters read RootElement first, and that either builds the tree directly or, for
    /// RadControl types, builds the root, which calls CreateChildItems. RadPanel and
    /// RadScrollablePanel paint their border primitive over the base painting, using
    /// SystemColors.ControlDark when the primitive has no ForeColor. RadPanel draws its Text on one
    /// line with an end ellipsis, and RadProgressBar centres its Text over the bar.
    /// </summary>
    public enum RadAutoSizeMode { WrapAroundChildren }

    public class RadPanelElement : LightVisualElement
    {
        private BorderPrimitive panelBorder;

        public BorderPrimitive PanelBorder => panelBorder;

        protected override void CreateChildElements()
        {
            panelBorder = new BorderPrimitive();
            Children.Add(panelBorder);
        }
    }

    /// <summary>A Panel that draws its PanelBorder and its Text as they are set.</summary>
    public class RadPanel : RadControl
    {
        private RadPanelElement panelElement;
        private ContentAlignment textAlignment = ContentAlignment.MiddleLeft;

        public RadPanelElement PanelElement
        {
            get
            {
                if (panelElement == null)
                {
                    // Building the root element creates the panel element (CreateChildItems).
                    RadElement root = RootElement;
                }
                return panelElement;
            }
        }

        public ContentAlignment TextAlignment
        {
            get { return textAlignment; }
            set
            {
                textAlignment = value;
                Invalidate();
            }
        }

        public override string Text
        {
            get { return base.Text; }
            set
            {
                base.Text = value;
                Invalidate();
            }
        }

        protected internal override void CreateChildItems(RadElement parent)
        {
            panelElement = new RadPanelElement();
            panelElement.Host = this;
            parent.Children.Add(panelElement);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (!string.IsNullOrEmpty(Text))
            {
                TextRenderer.DrawText(e.Graphics, Text, Font, ClientRectangle, ForeColor, Drawing.ToTextFormat(textAlignment));
            }
            PanelElement.PanelBorder.Paint(e.Graphics, ClientRectangle, SystemColors.ControlDark);
        }
    }

    /// <summary>A Label with Telerik's label element tree; auto-sized by default.</summary>
    public class RadLabel : Label, ISupportInitialize
    {
        private RootRadElement rootElement;
        private RadLabelElement labelElement;

        public RadLabel()
        {
            AutoSize = true;
        }

        public RootRadElement RootElement
        {
            get
            {
                if (rootElement == null)
                {
                    rootElement = new RootRadElement(this);
                    labelElement = new RadLabelElement();
                    labelElement.Host = this;
                    rootElement.Children.Add(labelElement);
                }
                return rootElement;
            }
        }

        public RadLabelElement LabelElement
        {
            get
            {
                if (labelElement == null)
                {
                    RadElement root = RootElement;
                }
                return labelElement;
            }
        }

        public ContentAlignment TextAlignment
        {
            get { return TextAlign; }
            set { TextAlign = value; }
        }

        public ContentAlignment ImageAlignment
        {
            get { return ImageAlign; }
            set { ImageAlign = value; }
        }

        public TextImageRelation TextImageRelation { get; set; }

        public bool TextWrap { get; set; } = true;

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public class RadButtonElement : LightVisualElement
    {
        private FillPrimitive buttonFill;
        private BorderPrimitive border;

        public FillPrimitive ButtonFillElement => buttonFill;

        public BorderPrimitive BorderElement => border;

        public bool ShowBorder
        {
            get { return border.Visibility == ElementVisibility.Visible; }
            set { border.Visibility = value ? ElementVisibility.Visible : ElementVisibility.Collapsed; }
        }

        protected override void CreateChildElements()
        {
            buttonFill = new FillPrimitive();
            border = new BorderPrimitive();
            Children.Add(buttonFill);
            Children.Add(border);
            Children.Add(new ImageAndTextLayoutPanel());
        }
    }

    /// <summary>A Button (so it is an IButtonControl) whose child 0 is its button element; the element's fill is its back colour.</summary>
    public class RadButton : Button, ISupportInitialize
    {
        private RootRadElement rootElement;
        private RadButtonElement buttonElement;

        public RootRadElement RootElement
        {
            get
            {
                if (rootElement == null)
                {
                    rootElement = new RootRadElement(this);
                    buttonElement = new RadButtonElement();
                    buttonElement.Host = this;
                    buttonElement.ButtonFillElement.Host = this;
                    rootElement.Children.Add(buttonElement);
                }
                return rootElement;
            }
        }

        public RadButtonElement ButtonElement
        {
            get
            {
                if (buttonElement == null)
                {
                    RadElement root = RootElement;
                }
                return buttonElement;
            }
        }

        public ContentAlignment ImageAlignment
        {
            get { return ImageAlign; }
            set { ImageAlign = value; }
        }

        public RadElement GetChildAt(int index)
        {
            return RootElement.Children[index];
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    /// <summary>A RadioButton; IsChecked is Checked and CheckStateChanged follows CheckedChanged.</summary>
    public class RadRadioButton : RadioButton
    {
        public bool IsChecked
        {
            get { return Checked; }
            set { Checked = value; }
        }

        public event EventHandler CheckStateChanged;

        protected override void OnCheckedChanged(EventArgs e)
        {
            base.OnCheckedChanged(e);
            CheckStateChanged?.Invoke(this, e);
        }
    }

    public class RadScrollablePanelElement : LightVisualElement
    {
        private BorderPrimitive border;

        public BorderPrimitive Border => border;

        protected override void CreateChildElements()
        {
            border = new BorderPrimitive();
            Children.Add(border);
        }
    }

    /// <summary>The vertical scroll bar of a scrollable panel, read and moved through the panel.</summary>
    public class RadScrollBarElement : RadItem
    {
        private readonly ScrollableControl owner;

        internal RadScrollBarElement(ScrollableControl owner)
        {
            this.owner = owner;
        }

        public int Maximum => Math.Max(0, owner.VerticalScroll.Maximum - owner.VerticalScroll.LargeChange + 1);

        public int Value
        {
            get { return owner.VerticalScroll.Value; }
            set { owner.AutoScrollPosition = new Point(-owner.AutoScrollPosition.X, Math.Max(0, value)); }
        }
    }

    /// <summary>A Panel that scrolls its content.</summary>
    public class RadScrollablePanel : RadControl
    {
        private RadScrollablePanelElement panelElement;
        private RadScrollBarElement verticalScrollbar;

        public RadScrollablePanel()
        {
            // Scrolling here is native WinForms AutoScroll with system scroll bars, which
            // VerticalScrollbar only reads and moves. Telerik's RadScrollablePanel shows its own
            // themed scroll bars instead.
            AutoScroll = true;
        }

        public RadScrollablePanelElement PanelElement
        {
            get
            {
                if (panelElement == null)
                {
                    RadElement root = RootElement;
                }
                return panelElement;
            }
        }

        public RadScrollBarElement VerticalScrollbar => verticalScrollbar ?? (verticalScrollbar = new RadScrollBarElement(this));

        protected internal override void CreateChildItems(RadElement parent)
        {
            panelElement = new RadScrollablePanelElement();
            panelElement.Host = this;
            parent.Children.Add(panelElement);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            PanelElement.Border.Paint(e.Graphics, ClientRectangle, SystemColors.ControlDark);
        }
    }

    public class RadFormElement : RadItem
    {
        public StringAlignment StringAlignment { get; set; }
    }

    /// <summary>A Form with a root element and a form element.</summary>
    public class RadForm : Form
    {
        /// <summary>
        /// RadForm here adds only this element tree to a standard Form, so the window keeps the
        /// system title bar and frame. Telerik's RadForm draws its own themed title bar.
        /// </summary>
        private RootRadElement rootElement;
        private RadFormElement formElement;

        public RootRadElement RootElement
        {
            get
            {
                if (rootElement == null)
                {
                    rootElement = new RootRadElement(this);
                    rootElement.Host = this;
                    formElement = new RadFormElement();
                    rootElement.Children.Add(formElement);
                }
                return rootElement;
            }
        }

        public RadFormElement FormElement
        {
            get
            {
                if (formElement == null)
                {
                    RadElement root = RootElement;
                }
                return formElement;
            }
        }
    }

    /// <summary>A ProgressBar; Value1 is its value; its Text is drawn over the bar.</summary>
    public class RadProgressBar : ProgressBar, ISupportInitialize
    {
        public int Value1
        {
            get { return Value; }
            set { Value = Math.Max(Minimum, Math.Min(Maximum, value)); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            TextRenderer.DrawText(e.Graphics, Text, Font, ClientRectangle, ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            Invalidate();
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    internal static class Drawing
    {
        internal static TextFormatFlags ToTextFormat(ContentAlignment alignment)
        {
            TextFormatFlags flags = TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis;
            switch (alignment)
            {
                case ContentAlignment.TopLeft: return flags | TextFormatFlags.Top | TextFormatFlags.Left;
                case ContentAlignment.TopCenter: return flags | TextFormatFlags.Top | TextFormatFlags.HorizontalCenter;
                case ContentAlignment.TopRight: return flags | TextFormatFlags.Top | TextFormatFlags.Right;
                case ContentAlignment.MiddleCenter: return flags | TextFormatFlags.VerticalCenter | TextFormatFlags.HorizontalCenter;
                case ContentAlignment.MiddleRight: return flags | TextFormatFlags.VerticalCenter | TextFormatFlags.Right;
                case ContentAlignment.BottomLeft: return flags | TextFormatFlags.Bottom | TextFormatFlags.Left;
                case ContentAlignment.BottomCenter: return flags | TextFormatFlags.Bottom | TextFormatFlags.HorizontalCenter;
                case ContentAlignment.BottomRight: return flags | TextFormatFlags.Bottom | TextFormatFlags.Right;
                default: return flags | TextFormatFlags.VerticalCenter | TextFormatFlags.Left;
            }
        }
    }
}

// Stand-in for Telerik UI for WinForms: a small working replacement built on WinForms; only the members this product calls.
// Primitives, layout panels and the light visual elements: plain objects that keep the values set on them.
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Telerik.WinControls.Layouts;
using Telerik.WinControls.Primitives;

namespace Telerik.WinControls.Primitives
{
    /// <summary>
    /// Keeps the settings put on Telerik primitives, layout panels and light visual elements as
    /// plain properties, and leaves drawing to the owning control. BorderPrimitive.Paint is the
    /// only drawing code here: it fills each side as a solid rectangle inside the given bounds. The
    /// element classes add their fill, border and layout children in a fixed order in
    /// CreateChildElements.
    /// </summary>
    public class BasePrimitive : VisualElement
    {
    }

    /// <summary>A border: one width and colour, or four sides each with its own width and colour.</summary>
    public class BorderPrimitive : BasePrimitive
    {
        public BorderPrimitive()
        {
            Width = 1;
            TopWidth = LeftWidth = RightWidth = BottomWidth = 1;
        }

        public BorderBoxStyle BoxStyle { get; set; }

        public float Width { get; set; }

        public float TopWidth { get; set; }

        public float LeftWidth { get; set; }

        public float RightWidth { get; set; }

        public float BottomWidth { get; set; }

        public Color TopColor { get; set; }

        public Color LeftColor { get; set; }

        public Color RightColor { get; set; }

        public Color BottomColor { get; set; }

        /// <summary>Draws the border inside the given rectangle with the colours and widths set.</summary>
        internal void Paint(Graphics g, Rectangle r, Color defaultColor)
        {
            Color main = ForeColor.IsEmpty ? defaultColor : ForeColor;
            if (BoxStyle == BorderBoxStyle.FourBorders)
            {
                PaintSide(g, Side(TopColor, main), TopWidth, r.Left, r.Top, r.Width, TopWidth);
                PaintSide(g, Side(BottomColor, main), BottomWidth, r.Left, r.Bottom - BottomWidth, r.Width, BottomWidth);
                PaintSide(g, Side(LeftColor, main), LeftWidth, r.Left, r.Top, LeftWidth, r.Height);
                PaintSide(g, Side(RightColor, main), RightWidth, r.Right - RightWidth, r.Top, RightWidth, r.Height);
            }
            else if (Width > 0)
            {
                PaintSide(g, main, Width, r.Left, r.Top, r.Width, Width);
                PaintSide(g, main, Width, r.Left, r.Bottom - Width, r.Width, Width);
                PaintSide(g, main, Width, r.Left, r.Top, Width, r.Height);
                PaintSide(g, main, Width, r.Right - Width, r.Top, Width, r.Height);
            }
        }

        private static Color Side(Color side, Color main)
        {
            return side.IsEmpty ? main : side;
        }

        private static void PaintSide(Graphics g, Color color, float width, float x, float y, float w, float h)
        {
            if (width > 0 && w > 0 && h > 0 && color.A > 0)
            {
                using (SolidBrush brush = new SolidBrush(color))
                {
                    g.FillRectangle(brush, x, y, w, h);
                }
            }
        }
    }

    public class FillPrimitive : BasePrimitive
    {
        public Color BackColor2 { get; set; }

        public Color BackColor3 { get; set; }

        public Color BackColor4 { get; set; }

        public float GradientAngle { get; set; }

        public float GradientPercentage { get; set; }

        public float GradientPercentage2 { get; set; }

        public GradientStyles GradientStyle { get; set; }

        public int NumberOfColors { get; set; } = 1;
    }

    /// <summary>
    /// Empty here, so it holds no image. Telerik's ImagePrimitive carries an Image and draws it.
    /// </summary>
    public class ImagePrimitive : BasePrimitive
    {
    }
}

namespace Telerik.WinControls.Layouts
{
    public enum Dock { Left, Right }

    public class LayoutPanel : RadElement
    {
    }

    public class DockLayoutPanel : LayoutPanel
    {
        private static readonly ConditionalWeakTable<RadElement, object> docks = new ConditionalWeakTable<RadElement, object>();

        public static void SetDock(RadElement element, Dock dock)
        {
            docks.Remove(element);
            docks.Add(element, dock);
        }

        internal static Dock GetDock(RadElement element)
        {
            return docks.TryGetValue(element, out object dock) ? (Dock)dock : Dock.Left;
        }
    }

    public class ImageAndTextLayoutPanel : LayoutPanel
    {
        public ContentAlignment TextAlignment { get; set; }

        public TextImageRelation TextImageRelation { get; set; }
    }

    public class StackLayoutPanel : LayoutPanel
    {
        public bool EqualChildrenHeight { get; set; }

        public bool EqualChildrenWidth { get; set; }

        public Orientation Orientation { get; set; }
    }
}

namespace Telerik.WinControls.UI
{
    /// <summary>An element with text, image, fill and border settings (kept; the owning control draws).</summary>
    public class LightVisualElement : RadItem
    {
        public float BorderWidth { get; set; } = 1;

        public float BorderTopWidth { get; set; } = 1;

        public float BorderBottomWidth { get; set; } = 1;

        public float BorderLeftWidth { get; set; } = 1;

        public float BorderRightWidth { get; set; } = 1;

        public BorderBoxStyle BorderBoxStyle { get; set; }

        public Color BorderColor { get; set; }

        public Color BorderTopColor { get; set; }

        public bool DrawBorder { get; set; }

        public bool DrawFill { get; set; }

        public GradientStyles GradientStyle { get; set; }

        public int NumberOfColors { get; set; } = 1;

        public ContentAlignment ImageAlignment { get; set; }

        public ContentAlignment TextAlignment { get; set; }

        public bool TextWrap { get; set; }
    }

    /// <summary>
    /// A label element: fill (child 0), border (child 1) and the image-and-text layout panel (child 2),
    /// which holds the image primitive.
    /// </summary>
    public class RadLabelElement : LightVisualElement
    {
        private FillPrimitive labelFill;
        private BorderPrimitive labelBorder;
        private ImageAndTextLayoutPanel layoutPanel;
        private ImagePrimitive labelImage;

        public FillPrimitive LabelFill => labelFill;

        public BorderPrimitive LabelBorder => labelBorder;

        public ImagePrimitive LabelImage => labelImage;

        /// <summary>
        /// Only stored here: setting it does not change LabelBorder's Visibility. In Telerik,
        /// BorderVisible shows or hides the label's border.
        /// </summary>
        public bool BorderVisible { get; set; }

        protected override void CreateChildElements()
        {
            labelFill = new FillPrimitive();
            labelBorder = new BorderPrimitive();
            layoutPanel = new ImageAndTextLayoutPanel();
            labelImage = new ImagePrimitive();
            layoutPanel.Children.Add(labelImage);
            Children.Add(labelFill);
            Children.Add(labelBorder);
            Children.Add(layoutPanel);
        }
    }

    public class StackLayoutElement : LightVisualElement
    {
        public Orientation Orientation { get; set; }
    }
}

namespace Telerik.WinControls.UI
{
    /// <summary>An element whose first two children are its fill and its border.</summary>
    public class FilledBorderedElement : LightVisualElement
    {
        private BorderPrimitive border;
        private FillPrimitive fill;

        public BorderPrimitive Border => border;

        public FillPrimitive Fill => fill;

        protected override void CreateChildElements()
        {
            fill = new FillPrimitive();
            border = new BorderPrimitive();
            Children.Add(fill);
            Children.Add(border);
        }
    }
}

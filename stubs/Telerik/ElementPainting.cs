// Stand-in for Telerik UI for WinForms: a small working replacement built on WinForms; only the members this product calls.
// Drawing of the element trees of list items, tree nodes and tabs by the controls that show them, and
// clicks on the element under the mouse.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Telerik.WinControls.Layouts;
using Telerik.WinControls.Primitives;
using Telerik.WinControls.UI;

namespace Telerik.WinControls
{
    /// <summary>
    /// Lays an element tree out in a rectangle: stack panels put their children in a row or a column
    /// (the last one in a row takes the rest), dock panels dock them left or right with the last one
    /// filling, any other element lays its children over its own area. Elements draw their text, a
    /// check box element its box; fill, border and image primitives are not drawn.
    /// </summary>
    internal static class ElementPainter
    {
        private const int CheckSize = 13;

        private static bool Shown(RadElement e)
        {
            return e.Visibility == ElementVisibility.Visible && !(e is BasePrimitive) && !(e is ImageAndTextLayoutPanel);
        }

        private static string TextOf(RadElement e)
        {
            return (e as RadItem)?.Text ?? "";
        }

        private static Orientation? StackOrientation(RadElement e)
        {
            return e is StackLayoutPanel p ? p.Orientation : e is StackLayoutElement s ? s.Orientation : (Orientation?)null;
        }

        private static Rectangle Deflate(Rectangle r, Padding p)
        {
            return new Rectangle(r.X + p.Left, r.Y + p.Top, Math.Max(0, r.Width - p.Horizontal), Math.Max(0, r.Height - p.Vertical));
        }

        internal static Size Measure(RadElement e)
        {
            if (!Shown(e))
            {
                return Size.Empty;
            }
            string text = TextOf(e);
            Size size = text.Length > 0 ? TextRenderer.MeasureText(text, ((VisualElement)e).Font) : Size.Empty;
            if (e is RadCheckBoxElement)
            {
                size = new Size(size.Width + CheckSize + 4, Math.Max(size.Height, CheckSize));
            }
            List<Size> kids = e.Children.Where(Shown).Select(c => Measure(c) + c.Margin.Size).ToList();
            if (kids.Count > 0)
            {
                Orientation? o = StackOrientation(e);
                bool row = o == Orientation.Horizontal || e is DockLayoutPanel;
                int w = row ? kids.Sum(k => k.Width) : kids.Max(k => k.Width);
                int h = o == Orientation.Vertical ? kids.Sum(k => k.Height) : kids.Max(k => k.Height);
                size = new Size(Math.Max(size.Width, w), Math.Max(size.Height, h));
            }
            return new Size(Math.Max(size.Width, e.MinSize.Width) + e.Padding.Horizontal, Math.Max(size.Height, e.MinSize.Height) + e.Padding.Vertical);
        }

        /// <summary>Adds each shown element with its bounds, parents before their children.</summary>
        private static void Arrange(RadElement e, Rectangle r, List<KeyValuePair<RadElement, Rectangle>> result)
        {
            result.Add(new KeyValuePair<RadElement, Rectangle>(e, r));
            Rectangle inner = Deflate(r, e.Padding);
            List<RadElement> kids = e.Children.Where(Shown).ToList();
            Orientation? o = StackOrientation(e);
            int left = inner.X, right = inner.Right, top = inner.Y;
            for (int i = 0; i < kids.Count; i++)
            {
                RadElement kid = kids[i];
                Size size = Measure(kid) + kid.Margin.Size;
                bool last = i == kids.Count - 1;
                Rectangle slot;
                if (o == Orientation.Vertical)
                {
                    slot = new Rectangle(inner.X, top, inner.Width, size.Height);
                    top += size.Height;
                }
                else if (o == Orientation.Horizontal || (e is DockLayoutPanel && !last))
                {
                    int width = last && kid.StretchHorizontally ? right - left : Math.Min(size.Width, right - left);
                    if (DockLayoutPanel.GetDock(kid) == Dock.Right)
                    {
                        slot = new Rectangle(right - width, inner.Y, width, inner.Height);
                        right -= width;
                    }
                    else
                    {
                        slot = new Rectangle(left, inner.Y, width, inner.Height);
                        left += width;
                    }
                }
                else if (e is DockLayoutPanel)
                {
                    slot = new Rectangle(left, inner.Y, right - left, inner.Height);
                }
                else
                {
                    // Laid over the parent's area; an element that does not stretch keeps its size.
                    int width = kid.StretchHorizontally ? inner.Width : Math.Min(size.Width, inner.Width);
                    int height = kid.StretchVertically ? inner.Height : Math.Min(size.Height, inner.Height);
                    slot = new Rectangle(inner.X, inner.Y + (inner.Height - height) / 2, width, height);
                }
                Arrange(kid, Deflate(slot, kid.Margin), result);
            }
        }

        private static List<KeyValuePair<RadElement, Rectangle>> Layout(RadElement root, Rectangle r)
        {
            List<KeyValuePair<RadElement, Rectangle>> result = new List<KeyValuePair<RadElement, Rectangle>>();
            if (Shown(root))
            {
                Arrange(root, r, result);
            }
            return result;
        }

        /// <summary>Draws the element tree in the rectangle; text without its own colour takes the given one.</summary>
        internal static void Paint(Graphics g, RadElement root, Rectangle r, Color foreColor)
        {
            foreach (KeyValuePair<RadElement, Rectangle> pair in Layout(root, r))
            {
                Rectangle b = pair.Value;
                if (pair.Key is RadCheckBoxElement box)
                {
                    ControlPaint.DrawCheckBox(g, b.X, b.Y + (b.Height - CheckSize) / 2, CheckSize, CheckSize, box.Checked ? ButtonState.Checked | ButtonState.Flat : ButtonState.Flat);
                    b = new Rectangle(b.X + CheckSize + 4, b.Y, Math.Max(0, b.Width - CheckSize - 4), b.Height);
                }
                string text = TextOf(pair.Key);
                if (text.Length > 0)
                {
                    VisualElement visual = (VisualElement)pair.Key;
                    Color color = visual.ForeColor.IsEmpty ? foreColor : visual.ForeColor;
                    ContentAlignment alignment = (pair.Key as LightVisualElement)?.TextAlignment ?? ContentAlignment.MiddleLeft;
                    TextRenderer.DrawText(g, text, visual.Font, Deflate(b, pair.Key.Padding), color, Drawing.ToTextFormat(alignment));
                }
            }
        }

        /// <summary>A click at the point: a check box under it toggles, any other element there raises Click.</summary>
        internal static void Click(RadElement root, Rectangle r, Point point)
        {
            RadElement hit = Layout(root, r).LastOrDefault(x => x.Value.Contains(point)).Key;
            if (hit is RadCheckBoxElement box)
            {
                box.Checked = !box.Checked;
            }
            else
            {
                hit?.RaiseClick();
            }
        }

        /// <summary>Draws a list item through its visual item, brought up to date with the item first.</summary>
        internal static void DrawListItem(DrawItemEventArgs e, RadListDataItem item, Color foreColor)
        {
            e.DrawBackground();
            item.VisualItem.Attach(item);
            Color color = !item.Enabled ? SystemColors.GrayText : (e.State & DrawItemState.Selected) != 0 ? SystemColors.HighlightText : foreColor;
            Paint(e.Graphics, item.VisualItem, e.Bounds, color);
        }
    }
}

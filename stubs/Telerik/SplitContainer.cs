// Stand-in for Telerik UI for WinForms: a small working replacement built on WinForms; only the members this product calls.
// Split panels and the split container (panels side by side or stacked, sized by their SizeInfo,
// with draggable splitters), and the docking types built on them.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Telerik.WinControls.Primitives;
using Telerik.WinControls.UI.Docking;

namespace Telerik.WinControls.UI.Docking
{
    /// <summary>
    /// Lays out SplitPanels inside a RadSplitContainer. Adding or removing a panel through
    /// SplitPanels adds or removes the child control and keeps one SplitterElement for each gap
    /// between panels. A change to a panel's SizeInfo asks the panel's parent to lay out again, and
    /// so does a change to the orientation or the splitter width. Each layout gives absolute panels
    /// their size, relative panels their ratio of what remains, and Auto or Fill panels an even
    /// split of the rest. Any rounding difference goes to the last Auto or Fill panel, else the
    /// last relative one, else the last panel. A splitter drag takes effect only on mouse up: each
    /// neighbour that is not absolute becomes Relative with its new share.
    /// </summary>
    public enum SplitPanelSizeMode { Auto, Relative, Absolute, Fill }

    /// <summary>
    /// Only an empty Panel here. A Telerik DockWindow is a window that RadDock can dock, float and
    /// close.
    /// </summary>
    public class DockWindow : Panel
    {
    }

    public class DocumentTabStrip : Panel
    {
    }

    public class DockWindowCancelEventArgs : CancelEventArgs
    {
        /// <summary>
        /// Nothing sets it, so it is always null in this stub. In Telerik it holds the dock window
        /// the event concerns.
        /// </summary>
        public DockWindow NewWindow { get; }
    }

    /// <summary>A split container for documents; the dock windows it could hold are not part of this stand-in.</summary>
    public class RadDock : RadSplitContainer
    {
#pragma warning disable CS0067
        /// <summary>
        /// Declared but never raised in this stub. Telerik's RadDock raises it before a dock window
        /// closes, and setting Cancel keeps that window open.
        /// </summary>
        public event EventHandler<DockWindowCancelEventArgs> DockWindowClosing;
#pragma warning restore CS0067
    }

    public class DocumentContainer : RadSplitContainer
    {
        /// <summary>The document area fills its dock.</summary>
        public DocumentContainer(RadDock dock)
        {
            // The dock argument is ignored here, so the container keeps no link to its RadDock. In
            // Telerik it is the dock that the document area belongs to.
            Dock = DockStyle.Fill;
        }
    }
}

namespace Telerik.WinControls.UI
{
    /// <summary>How a split panel is sized; a change lays out the container again.</summary>
    public class SplitPanelSizeInfo
    {
        private readonly SplitPanel owner;
        private SplitPanelSizeMode sizeMode;
        private Size absoluteSize;
        private SizeF relativeRatio = new SizeF(1f, 1f);
        private Size minimumSize;
        private Size maximumSize;

        internal SplitPanelSizeInfo(SplitPanel owner)
        {
            this.owner = owner;
        }

        public SplitPanelSizeMode SizeMode
        {
            get { return sizeMode; }
            set { sizeMode = value; Changed(); }
        }

        public Size AbsoluteSize
        {
            get { return absoluteSize; }
            set { absoluteSize = value; Changed(); }
        }

        public SizeF RelativeRatio
        {
            get { return relativeRatio; }
            set { relativeRatio = value; Changed(); }
        }

        public Size MinimumSize
        {
            get { return minimumSize; }
            set { minimumSize = value; Changed(); }
        }

        public Size MaximumSize
        {
            get { return maximumSize; }
            set { maximumSize = value; Changed(); }
        }

        private void Changed()
        {
            owner.Parent?.PerformLayout();
        }
    }

    public class SplitPanelElement : FilledBorderedElement
    {
    }

    /// <summary>A Panel that a split container sizes by its SizeInfo; it draws its border.</summary>
    public class SplitPanel : RadControl
    {
        private SplitPanelElement splitPanelElement;
        private SplitPanelSizeInfo sizeInfo;

        public SplitPanelElement SplitPanelElement
        {
            get
            {
                if (splitPanelElement == null)
                {
                    RadElement root = RootElement;
                }
                return splitPanelElement;
            }
        }

        public SplitPanelSizeInfo SizeInfo => sizeInfo ?? (sizeInfo = new SplitPanelSizeInfo(this));

        protected internal override void CreateChildItems(RadElement parent)
        {
            splitPanelElement = new SplitPanelElement();
            splitPanelElement.Host = this;
            parent.Children.Add(splitPanelElement);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            SplitPanelElement.Border.Paint(e.Graphics, ClientRectangle, SystemColors.ControlDark);
        }
    }

    public class SplitterElement : LightVisualElement
    {
        private readonly FillPrimitive backgroundFill = new FillPrimitive();

        public SplitterElement()
        {
            Children.Add(backgroundFill);
        }

        public FillPrimitive BackgroundFill => backgroundFill;
    }

    /// <summary>The element of a split container; it holds one SplitterElement for each splitter.</summary>
    public class RadSplitContainerElement : LightVisualElement
    {
    }

    public class SplitPanelCollection : Collection<SplitPanel>
    {
        private readonly RadSplitContainer owner;

        internal SplitPanelCollection(RadSplitContainer owner)
        {
            this.owner = owner;
        }

        protected override void InsertItem(int index, SplitPanel item)
        {
            base.InsertItem(index, item);
            owner.PanelsChanged(item, true);
        }

        protected override void RemoveItem(int index)
        {
            SplitPanel item = this[index];
            base.RemoveItem(index);
            owner.PanelsChanged(item, false);
        }

        protected override void SetItem(int index, SplitPanel item)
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

    /// <summary>
    /// Split panels laid out side by side (Orientation.Vertical: vertical splitters) or stacked
    /// (Horizontal), sized by their SizeInfo: absolute panels get their size, relative panels their
    /// share of the rest, the others split what is left. Dragging a splitter resizes its two neighbours.
    /// </summary>
    public class RadSplitContainer : SplitPanel
    {
        private readonly SplitPanelCollection splitPanels;
        private readonly RadSplitContainerElement splitContainerElement = new RadSplitContainerElement();
        private readonly List<Rectangle> splitterBounds = new List<Rectangle>();
        private Orientation orientation = Orientation.Vertical;
        private int splitterWidth = 4;
        private int dragSplitter = -1;
        private int dragStart;

        public RadSplitContainer()
        {
            splitPanels = new SplitPanelCollection(this);
        }

        public SplitPanelCollection SplitPanels => splitPanels;

        public RadSplitContainerElement SplitContainerElement => splitContainerElement;

        public Orientation Orientation
        {
            get { return orientation; }
            set
            {
                orientation = value;
                PerformLayout();
                Invalidate();
            }
        }

        public int SplitterWidth
        {
            get { return splitterWidth; }
            set
            {
                splitterWidth = Math.Max(0, value);
                PerformLayout();
            }
        }

        private bool Horizontal => orientation == Orientation.Vertical;

        internal void PanelsChanged(SplitPanel panel, bool added)
        {
            if (added)
            {
                panel.Dock = DockStyle.None;
                Controls.Add(panel);
            }
            else
            {
                Controls.Remove(panel);
            }
            int splitters = Math.Max(0, splitPanels.Count - 1);
            while (splitContainerElement.Children.Count > splitters)
            {
                splitContainerElement.Children.RemoveAt(splitContainerElement.Children.Count - 1);
            }
            while (splitContainerElement.Children.Count < splitters)
            {
                splitContainerElement.Children.Add(new SplitterElement());
            }
            PerformLayout();
            Invalidate();
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            LayoutPanels();
        }

        private void LayoutPanels()
        {
            splitterBounds.Clear();
            List<SplitPanel> visible = splitPanels.Where(p => p.Visible).ToList();
            if (visible.Count == 0)
            {
                return;
            }
            Rectangle area = DisplayRectangle;
            int total = (Horizontal ? area.Width : area.Height) - splitterWidth * (visible.Count - 1);
            int[] sizes = ComputeSizes(visible, Math.Max(0, total));
            int position = Horizontal ? area.X : area.Y;
            for (int i = 0; i < visible.Count; i++)
            {
                Rectangle bounds = Horizontal
                    ? new Rectangle(position, area.Y, sizes[i], area.Height)
                    : new Rectangle(area.X, position, area.Width, sizes[i]);
                visible[i].Bounds = bounds;
                position += sizes[i];
                if (i < visible.Count - 1)
                {
                    splitterBounds.Add(Horizontal
                        ? new Rectangle(position, area.Y, splitterWidth, area.Height)
                        : new Rectangle(area.X, position, area.Width, splitterWidth));
                    position += splitterWidth;
                }
            }
        }

        private int Along(Size size)
        {
            return Horizontal ? size.Width : size.Height;
        }

        private int[] ComputeSizes(List<SplitPanel> panels, int total)
        {
            int n = panels.Count;
            double[] sizes = new double[n];
            double rest = total;
            for (int i = 0; i < n; i++)
            {
                if (panels[i].SizeInfo.SizeMode == SplitPanelSizeMode.Absolute)
                {
                    sizes[i] = Clamp(panels[i], Along(panels[i].SizeInfo.AbsoluteSize));
                    rest -= sizes[i];
                }
            }
            rest = Math.Max(0, rest);
            List<int> relative = Enumerable.Range(0, n).Where(i => panels[i].SizeInfo.SizeMode == SplitPanelSizeMode.Relative).ToList();
            List<int> others = Enumerable.Range(0, n).Where(i => panels[i].SizeInfo.SizeMode == SplitPanelSizeMode.Auto || panels[i].SizeInfo.SizeMode == SplitPanelSizeMode.Fill).ToList();
            double ratioSum = relative.Sum(i => (double)Ratio(panels[i]));
            double scale = others.Count == 0 || ratioSum > 1 ? (ratioSum > 0 ? 1 / ratioSum : 0) : 1;
            double used = 0;
            foreach (int i in relative)
            {
                sizes[i] = Clamp(panels[i], rest * Ratio(panels[i]) * scale);
                used += sizes[i];
            }
            foreach (int i in others)
            {
                sizes[i] = Clamp(panels[i], Math.Max(0, rest - used) / others.Count);
            }
            int[] result = sizes.Select(s => (int)Math.Round(s)).ToArray();
            int diff = total - result.Sum();
            int last = others.Count > 0 ? others[others.Count - 1] : relative.Count > 0 ? relative[relative.Count - 1] : n - 1;
            result[last] = Math.Max(0, result[last] + diff);
            return result;
        }

        private float Ratio(SplitPanel panel)
        {
            return Horizontal ? panel.SizeInfo.RelativeRatio.Width : panel.SizeInfo.RelativeRatio.Height;
        }

        private double Clamp(SplitPanel panel, double size)
        {
            int min = Along(panel.SizeInfo.MinimumSize);
            int max = Along(panel.SizeInfo.MaximumSize);
            if (max > 0)
            {
                size = Math.Min(size, max);
            }
            return Math.Max(size, min);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            for (int i = 0; i < splitterBounds.Count && i < splitContainerElement.Children.Count; i++)
            {
                SplitterElement splitter = splitContainerElement.Children[i] as SplitterElement;
                Color color = splitter != null ? splitter.BackgroundFill.BackColor : Color.Empty;
                if (!color.IsEmpty && color.A > 0)
                {
                    using (SolidBrush brush = new SolidBrush(color))
                    {
                        e.Graphics.FillRectangle(brush, splitterBounds[i]);
                    }
                }
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (dragSplitter >= 0)
            {
                return;
            }
            Cursor = splitterBounds.Any(r => r.Contains(e.Location)) ? (Horizontal ? Cursors.VSplit : Cursors.HSplit) : Cursors.Default;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            dragSplitter = splitterBounds.FindIndex(r => r.Contains(e.Location));
            dragStart = Horizontal ? e.X : e.Y;
        }

        /// <summary>Gives the two panels next to the dragged splitter their new sizes as relative shares.</summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            int index = dragSplitter;
            dragSplitter = -1;
            if (index < 0)
            {
                return;
            }
            List<SplitPanel> visible = splitPanels.Where(p => p.Visible).ToList();
            SplitPanel first = visible[index];
            SplitPanel second = visible[index + 1];
            int delta = (Horizontal ? e.X : e.Y) - dragStart;
            int firstSize = Math.Max(0, Along(first.Size) + delta);
            int secondSize = Math.Max(0, Along(second.Size) - delta);
            foreach (var pair in new[] { Tuple.Create(first, firstSize), Tuple.Create(second, secondSize) })
            {
                if (pair.Item1.SizeInfo.SizeMode == SplitPanelSizeMode.Absolute)
                {
                    pair.Item1.SizeInfo.AbsoluteSize = Horizontal ? new Size(pair.Item2, pair.Item1.Height) : new Size(pair.Item1.Width, pair.Item2);
                }
                else
                {
                    int rest = (Horizontal ? DisplayRectangle.Width : DisplayRectangle.Height) - splitterWidth * (visible.Count - 1)
                        - visible.Where(p => p.SizeInfo.SizeMode == SplitPanelSizeMode.Absolute).Sum(p => Along(p.Size));
                    float ratio = rest > 0 ? (float)pair.Item2 / rest : 0f;
                    pair.Item1.SizeInfo.SizeMode = SplitPanelSizeMode.Relative;
                    pair.Item1.SizeInfo.RelativeRatio = Horizontal ? new SizeF(ratio, 1f) : new SizeF(1f, ratio);
                }
            }
            PerformLayout();
            Invalidate();
        }
    }
}

// Stand-in for Telerik UI for WinForms: a small working replacement built on WinForms; only the members this product calls.
// The track bar (one thumb, or a range with two thumbs, ticks and labels) and the date time picker with an empty value.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Telerik.WinControls.Data;
using Telerik.WinControls.Enumerations;

namespace Telerik.WinControls.UI
{
    /// <summary>
    /// Track bar values map linearly to pixels between a fixed margin on each side. A mouse press
    /// picks a thumb, the nearer one in range mode, and moves it to the whole-number value under
    /// the pointer while the left button is held. Range thumbs are kept from crossing each other.
    /// Each change of a range start or end repaints the bar and raises the collection's
    /// CollectionChanged with that range. The date time picker marks an empty value with a flag and
    /// shows NullText, or a blank, through a custom format. It clears the flag when the picker's
    /// value next changes, unless that change comes from setting the value to null.
    /// </summary>
    public enum TrackBarLabelStyle { Both }

    public enum TrackBarRangeMode { SingleThumb, Range }

    public class TrackBarRange
    {
        private float start;
        private float end;

        internal TrackBarRangeCollection Owner { get; set; }

        public float Start
        {
            get { return start; }
            set
            {
                start = value;
                Owner?.RangeChanged(this);
            }
        }

        public float End
        {
            get { return end; }
            set
            {
                end = value;
                Owner?.RangeChanged(this);
            }
        }
    }

    /// <summary>The ranges of a track bar; a change of a range raises CollectionChanged with that range.</summary>
    public class TrackBarRangeCollection : Collection<TrackBarRange>
    {
        private readonly Control owner;

        internal TrackBarRangeCollection(Control owner)
        {
            this.owner = owner;
        }

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        protected override void InsertItem(int index, TrackBarRange item)
        {
            base.InsertItem(index, item);
            item.Owner = this;
            RangeChanged(item);
        }

        internal void RangeChanged(TrackBarRange range)
        {
            owner.Invalidate();
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(new List<TrackBarRange> { range }));
        }
    }

    public class LabelFormattingEventArgs : EventArgs
    {
        internal LabelFormattingEventArgs(LightVisualElement labelElement)
        {
            LabelElement = labelElement;
        }

        public LightVisualElement LabelElement { get; }
    }

    public delegate void LabelFormattingEventHandler(object sender, LabelFormattingEventArgs e);

    /// <summary>
    /// A track bar drawn on a Control: a thumb for Value, or in Range mode two thumbs for the first
    /// range, dragged with the mouse in whole steps; ticks and labels below (labels pass through LabelFormatting).
    /// </summary>
    public class RadTrackBar : Control, ISupportInitialize
    {
        private const int Edge = 10;
        private const int TrackY = 12;
        private readonly TrackBarRangeCollection ranges;
        private float minimum;
        private float maximum = 20;
        private float value;
        private TrackBarRangeMode trackBarMode;
        private int dragThumb = -1;

        public RadTrackBar()
        {
            ranges = new TrackBarRangeCollection(this);
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.ResizeRedraw, true);
        }

        public float Minimum
        {
            get { return minimum; }
            set { minimum = value; Invalidate(); }
        }

        public float Maximum
        {
            get { return maximum; }
            set { maximum = value; Invalidate(); }
        }

        public float Value
        {
            get { return value; }
            set { this.value = Math.Max(minimum, Math.Min(maximum, value)); Invalidate(); }
        }

        public int SmallTickFrequency { get; set; } = 1;

        public int LargeTickFrequency { get; set; } = 5;

        public TickStyles TickStyle { get; set; }

        public TrackBarLabelStyle LabelStyle { get; set; }

        /// <summary>In Range mode the bar has one range, from Minimum to Maximum until it is set.</summary>
        public TrackBarRangeMode TrackBarMode
        {
            get { return trackBarMode; }
            set
            {
                trackBarMode = value;
                if (value == TrackBarRangeMode.Range && ranges.Count == 0)
                {
                    ranges.Add(new TrackBarRange { Start = minimum, End = maximum });
                }
                Invalidate();
            }
        }

        public TrackBarRangeCollection Ranges => ranges;

        public event LabelFormattingEventHandler LabelFormatting;

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        private bool RangeMode => trackBarMode == TrackBarRangeMode.Range && ranges.Count > 0;

        private int ToX(float v)
        {
            float span = maximum - minimum;
            return Edge + (span <= 0 ? 0 : (int)Math.Round((v - minimum) / span * (Width - 2 * Edge)));
        }

        private float ToValue(int x)
        {
            float span = maximum - minimum;
            float v = minimum + (float)(x - Edge) / Math.Max(1, Width - 2 * Edge) * span;
            return (float)Math.Round(Math.Max(minimum, Math.Min(maximum, v)));
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            using (Pen track = new Pen(SystemColors.ControlDark, 3))
            {
                g.DrawLine(track, Edge, TrackY, Width - Edge, TrackY);
            }
            // Only the first range is drawn and dragged here, and further entries in Ranges are
            // kept but have no thumbs. Telerik shows and lets the user drag the thumbs of every
            // range.
            if (RangeMode)
            {
                using (Pen selected = new Pen(SystemColors.Highlight, 3))
                {
                    g.DrawLine(selected, ToX(ranges[0].Start), TrackY, ToX(ranges[0].End), TrackY);
                }
            }
            // TickStyle and LabelStyle are only stored in this stub, so ticks and labels are
            // always drawn below the track. In Telerik, TickStyle decides on which side ticks
            // appear or hides them, and LabelStyle does the same for labels.
            for (int tick = (int)Math.Ceiling(minimum); tick <= maximum && SmallTickFrequency > 0; tick += SmallTickFrequency)
            {
                bool large = LargeTickFrequency > 0 && (tick - (int)Math.Ceiling(minimum)) % LargeTickFrequency == 0;
                int x = ToX(tick);
                g.DrawLine(SystemPens.ControlDarkDark, x, TrackY + 6, x, TrackY + (large ? 12 : 9));
                if (large)
                {
                    LightVisualElement label = new LightVisualElement { Text = tick.ToString(CultureInfo.InvariantCulture) };
                    LabelFormatting?.Invoke(this, new LabelFormattingEventArgs(label));
                    Size size = TextRenderer.MeasureText(label.Text, Font);
                    TextRenderer.DrawText(g, label.Text, Font, new Point(x - size.Width / 2, TrackY + 13), ForeColor);
                }
            }
            if (RangeMode)
            {
                DrawThumb(g, ToX(ranges[0].Start));
                DrawThumb(g, ToX(ranges[0].End));
            }
            else
            {
                DrawThumb(g, ToX(value));
            }
        }

        private void DrawThumb(Graphics g, int x)
        {
            Rectangle thumb = new Rectangle(x - 4, TrackY - 7, 8, 14);
            g.FillRectangle(Enabled ? SystemBrushes.ControlLightLight : SystemBrushes.Control, thumb);
            g.DrawRectangle(SystemPens.ControlDarkDark, thumb);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (RangeMode)
            {
                dragThumb = Math.Abs(e.X - ToX(ranges[0].Start)) <= Math.Abs(e.X - ToX(ranges[0].End)) ? 0 : 1;
            }
            else
            {
                dragThumb = 0;
            }
            MoveThumb(e.X);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (dragThumb >= 0 && e.Button == MouseButtons.Left)
            {
                MoveThumb(e.X);
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            dragThumb = -1;
            base.OnMouseUp(e);
        }

        private void MoveThumb(int x)
        {
            float v = ToValue(x);
            if (!RangeMode)
            {
                Value = v;
            }
            else if (dragThumb == 0 && v != ranges[0].Start)
            {
                ranges[0].Start = Math.Min(v, ranges[0].End);
            }
            else if (dragThumb == 1 && v != ranges[0].End)
            {
                ranges[0].End = Math.Max(v, ranges[0].Start);
            }
        }
    }

    /// <summary>A DateTimePicker whose value may be empty (NullableValue null), showing NullText then.</summary>
    public class RadDateTimePicker : DateTimePicker
    {
        private DateTimePickerFormat format = DateTimePickerFormat.Long;
        private bool isNull;
        private bool settingNull;

        public new DateTimePickerFormat Format
        {
            get { return format; }
            set
            {
                format = value;
                ShowValue();
            }
        }

        public string NullText { get; set; }

        public DateTime? NullableValue
        {
            get { return isNull ? (DateTime?)null : Value; }
            set
            {
                if (value == null)
                {
                    isNull = true;
                    ShowValue();
                    settingNull = true;
                    OnValueChanged(EventArgs.Empty);
                    settingNull = false;
                }
                else
                {
                    bool wasNull = isNull;
                    isNull = false;
                    ShowValue();
                    if (Value != value.Value)
                    {
                        Value = value.Value;
                    }
                    else if (wasNull)
                    {
                        OnValueChanged(EventArgs.Empty);
                    }
                }
            }
        }

        protected override void OnValueChanged(EventArgs eventargs)
        {
            if (isNull && !settingNull)
            {
                isNull = false;
                ShowValue();
            }
            base.OnValueChanged(eventargs);
        }

        private void ShowValue()
        {
            if (isNull)
            {
                base.Format = DateTimePickerFormat.Custom;
                CustomFormat = string.IsNullOrEmpty(NullText) ? " " : "'" + NullText.Replace("'", "''") + "'";
            }
            else
            {
                base.Format = format;
            }
        }
    }
}

/*
 * Tests for the chart library. They render a colour-gradient legend to a bitmap and sample its end
 * pixels, and they feed small samples to a box-plot entry and trace its quartiles, fences,
 * whiskers and outliers. They also format axis labels under the invariant culture and restore a
 * check-box menu item's state. Each test builds its own objects, and only the legend tests share
 * the private gradient and drawing helpers.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Threading;
using ChartLib.Coloring;
using ChartLib.CustomAxis;
using ChartLib.Elements;
using ChartLib.Elements.BoxPlot;
using GuiTemplates.Coloring;
using Xunit;

namespace Tests.ChartLib
{
    public class ChartLibTests
    {
        // Blue at Min to red at Max.
        private class BlueRed : AColorGradientGenerator
        {
            /// <summary>
            /// Maps v linearly from Min..Max onto red rising and blue falling; with Min = -1 and
            /// Max = 4, v = -1 gives t = 0 and pure blue (0,0,255), v = 4 gives t = 1 and pure red,
            /// and v = 1.5 gives t = 0.5, about (127,0,127).
            /// </summary>
            public override Color getColor(double v)
            {
                double t = (v - Min) / (Max - Min);
                return Color.FromArgb((int)(255 * t), 0, (int)(255 * (1 - t)));
            }
        }

        /// <summary>
        /// Renders the panel at its current size into a new bitmap that the caller must dispose; a
        /// resize before the call changes the bitmap's size too.
        /// </summary>
        private static Bitmap Draw(ColorGradientLegendPanel panel)
        {
            Bitmap bmp = new Bitmap(panel.Width, panel.Height);
            panel.DrawToBitmap(bmp, new Rectangle(0, 0, panel.Width, panel.Height));
            return bmp;
        }

        [Fact]
        public void LegendIsBlueAtMinAndRedAtMax()
        {
            // The sampled pixels sit one column inside each end of the bar, so the checks allow a
            // margin of 10 instead of demanding exact 255 and 0.
            using (var panel = new ColorGradientLegendPanel(new BlueRed { Min = -1, Max = 4 }) { Size = new Size(200, 60) })
            using (Bitmap bmp = Draw(panel))
            {
                // Bar starts at x = 9 (left padding - 1), y = 2, and is 200 - 19 = 181 px wide.
                Color atMin = bmp.GetPixel(10, 20), atMax = bmp.GetPixel(189, 20);
                Assert.True(atMin.B > 245 && atMin.R < 10, atMin.ToString());
                Assert.True(atMax.R > 245 && atMax.B < 10, atMax.ToString());
            }
        }

        [Fact]
        public void LegendFromDesignerConstructorRedrawsWhenResized()
        {
            using (var panel = new ColorGradientLegendPanel { Size = new Size(200, 60) })
            {
                panel.GradientGenerator = new BlueRed { Min = 0, Max = 1 };
                // Drawing once at 200 wide before resizing makes the later check mean something:
                // in the old 181-px bar starting at 9, the last column is 189, so x = 289 would
                // lie outside any bar not rebuilt for the new width.
                Draw(panel).Dispose();
                panel.Width = 300;
                using (Bitmap bmp = Draw(panel))
                {
                    // New bar 281 px wide: x = 289 is its last column, near Max.
                    Color atMax = bmp.GetPixel(289, 20);
                    Assert.True(atMax.R > 245 && atMax.B < 10, atMax.ToString());
                }
            }
        }

        [Fact]
        public void BoxPlotEntryGivesQuartilesWhiskersAndOutliers()
        {
            // Sorted: 1 2 3 4 5 6 7 10 30; quartiles at truncated indices 2, 4, 6 -> 3, 5, 7.
            // IQR 4, fences -3 and 13: 30 is an outlier, the upper whisker reaches 10.
            var e = new SimpleBoxPlotDataEntry(1, new double[] { 30, 5, 1, 7, 3, 10, 2, 6, 4 }, "g");
            Assert.True(e.IsValid);
            // IQR(false) is Q3 - Q1 = 7 - 3 = 4, while Min and Max report the raw extremes 1 and
            // 30, outlier included.
            Assert.Equal(new double[] { 3, 5, 7, 4, 1, 30 }, new[] { e.Q1(), e.Median(), e.Q3(), e.IQR(false), e.Min(), e.Max() });
            // The nine values sum to 68, so the mean is 68 / 9, compared to 12 decimal places.
            Assert.Equal(68.0 / 9, e.Mean(), 12);
            Assert.Equal(1, e.getLowerWhiskers());
            Assert.Equal(10, e.getUpperWhiskers());
            Assert.Equal(new double[] { 30 }, e.getMaxValues());
            Assert.Empty(e.getMinValues());
            // With true, values come back as base-10 logarithms: the outlier 30 becomes log10(30),
            // and the upper whisker 10 becomes exactly 1 in the next check.
            Assert.Equal(Math.Log10(30), Assert.Single(e.getMaxValues(true)), 12);
            Assert.Equal(1, e.getUpperWhiskers(true), 12);
            // A single value is not enough for a valid entry, and a null array is invalid too
            // rather than throwing.
            Assert.False(new SimpleBoxPlotDataEntry(1, new double[] { 5 }, "one").IsValid);
            Assert.False(new SimpleBoxPlotDataEntry(1, (double[])null, "none").IsValid);
        }

        [Fact]
        public void BoxPlotValueOnAFenceEndsTheWhisker()
        {
            // Quartiles 2 and 6 give the upper fence 12; quartiles 4 and 8 give the lower fence -2.
            var upper = new SimpleBoxPlotDataEntry(1, new double[] { 2, 2, 2, 4, 4, 6, 6, 12 }, "u");
            var lower = new SimpleBoxPlotDataEntry(1, new double[] { -2, 4, 4, 4, 6, 6, 8, 8 }, "l");
            // With eight sorted values the truncated quartile indices are 2 and 6; a value equal
            // to a fence stays inside, so it becomes the whisker end and neither outlier list gets
            // it.
            Assert.Equal(new double[] { 12, -2 }, new[] { upper.getUpperWhiskers(), lower.getLowerWhiskers() });
            Assert.Empty(upper.getMaxValues());
            Assert.Empty(lower.getMinValues());
        }

        [Fact]
        public void AxisScalesMapValuesToLabels()
        {
            // The expected strings use '.' as the decimal separator, so the thread culture is
            // switched to invariant and put back in finally even when an assertion throws.
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            try
            {
                var bars = new BarPlotCustomAxisScale(new Dictionary<double, string> { { 1, "A" }, { 2, "B" } });
                Assert.Equal("B", bars.getScaleValue(2, true));
                // A value with no dictionary entry falls back to its plain number text.
                Assert.Equal("3", bars.getScaleValue(3, true));
                var abs = new MirroredAbsoluteAxesScale();
                // The mirrored absolute scale drops the sign; true gives one fixed decimal, false
                // gives scientific notation with two significant digits.
                Assert.Equal("5.0", abs.getScaleValue(-5, true));
                Assert.Equal("1.2E+04", abs.getScaleValue(12345, false));
                // Percent: -50 -> 0.5 * 20, 50 -> 0.5 * 2.
                var rel = new MirroredRelativeAxisScale(2, 20, true);
                Assert.Equal("10.0", rel.getScaleValue(-50, true));
                Assert.Equal("1.0", rel.getScaleValue(50, true));
            }
            finally { Thread.CurrentThread.CurrentCulture = culture; }
        }

        [Fact]
        public void MenuItemRestoredStatusIsCheckedAndAnnounced()
        {
            var item = new MonitoredCheckBoxMenuItem("Grid");
            bool? announced = null;
            item.StatusLoaded += (s, v) => announced = v;
            // announced starts null, so if StatusLoaded were not raised Assert.True(announced)
            // would fail.
            item.loadStatus(true);
            Assert.True(item.Checked);
            Assert.True(announced);
        }
    }
}

/*
 * Draws a horizontal color legend: a bitmap strip whose columns are colored by the gradient
 * generator from its minimum to its maximum, with optional end ticks and min/max labels below it.
 * The strip is built once in OnPaint and cached in gradientImage. A resize or a new generator
 * disposes that cache, so the next paint rebuilds the strip at the current size. Nothing is drawn
 * while no generator is set.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using GuiTemplates.Coloring;
using EnvironmentVariables;
using EnvironmentVariables.Drawing;

namespace ChartLib.Coloring
{
    public class ColorGradientLegendPanel : UserControl
    {
        private AColorGradientGenerator colorGenerator;

        /// <summary>
        /// Cached strip, where null means it must be rebuilt on the next paint; its size is fixed
        /// when it is built, so size or generator changes have to dispose and null it.
        /// </summary>
        private Bitmap gradientImage;

        public ColorGradientLegendPanel(AColorGradientGenerator colorGenerator) : this()
        {
            this.colorGenerator = colorGenerator;
        }

        private void ColorGradientLegendPanel_Resize(object sender, EventArgs e)
        {
            gradientImage?.Dispose();
            gradientImage = null;
            Invalidate();
        }

        bool printAxisValues = true;

        public ColorGradientLegendPanel()
        {
            this.MinimumSize = new Size(50, 30);
            this.Padding = new Padding(10, 2, 10, 2);
            this.Resize += ColorGradientLegendPanel_Resize;
        }

        public AColorGradientGenerator GradientGenerator
        {
            get { return colorGenerator; }
            // Refresh repaints at once, so the strip is rebuilt with the new generator immediately
            // instead of on the next paint request.
            set { colorGenerator = value; gradientImage?.Dispose(); gradientImage = null; this.Refresh(); }
        }

        /// <summary>
        /// Only hides ticks and labels; the 19 pixel band under the strip is reserved either way,
        /// so the cached strip stays valid.
        /// </summary>
        public bool PrintAxisValues { get { return printAxisValues; } set { printAxisValues = value; } }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (colorGenerator != null)
            {
                int x = this.Padding.Left - 1;
                int y = this.Padding.Top;


                int width;
                int height;
                if (gradientImage == null)
                {
                    // With the default padding (10,2,10,2) on a 200 x 60 control, x is 9, width is
                    // 200 - 19 = 181 and height is 60 - 23 = 37; the 19 spare pixels below the
                    // strip hold the ticks and labels.
                    width = this.Width - (x + this.Padding.Right);
                    height = this.Height - (this.Padding.Top + this.Padding.Bottom + 19);

                    gradientImage = new Bitmap(width, height);

                    Graphics gradImageGr = Graphics.FromImage(gradientImage);

                    //the widht of one pixel representing the points within the gradient
                    double pixelDiff = (colorGenerator.Max - colorGenerator.Min) / width;

                    // Column i shows the value Min + i * step with step = (Max - Min) / width; for
                    // Min 0, Max 181 and width 181 the columns show 0 to 180, so the last column
                    // sits one step below Max.
                    double gradient = colorGenerator.Min;

                    //building the drawing canvas
                    for (int i = 0; i < width; i++)
                    {
                        int xInd = i;
                        //here we draw a single line with the color indicated by the gradient
                        using (Pen pen = new Pen(colorGenerator.getColor(gradient), 1)) gradImageGr.DrawLine(pen, xInd, 0, xInd, height - 1);
                        gradient += pixelDiff;
                    }
                    gradImageGr.DrawRectangle(Pens.Black, 0, 0, width, height - 1);
                    gradImageGr.Dispose();
                }
                else
                {
                    width = gradientImage.Width;
                    height = gradientImage.Height;
                }

                e.Graphics.DrawImage(gradientImage, new PointF(x, y));

                if (PrintAxisValues)
                {
                    // Ticks sit just outside the strip's left and right edges and reach 3 pixels
                    // below it.
                    e.Graphics.DrawLine(Pens.Black, x - 1, y, x - 1, y + height + 3);
                    e.Graphics.DrawLine(Pens.Black, x + width, y, x + width, y + height + 3);

                    string minValue = Math.Round(colorGenerator.Min, 3).ToFormattedString();
                    string maxValue = Math.Round(colorGenerator.Max, 3).ToFormattedString();
                    // Measured so the max label can end near the right tick, mirroring the min
                    // label at the left.
                    float maxValueWidth = e.Graphics.MeasureString(maxValue, Font).Width;
                    e.Graphics.DrawString(minValue, Font, Brushes.Black, x - 4, y + height + 5);
                    e.Graphics.DrawString(maxValue, Font, Brushes.Black, x + width - maxValueWidth + 4, y + height + 5);
                }
            }
        }
    }
}

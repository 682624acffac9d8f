/*
 * Maps an average log ratio and a p-value to a 16x16 bitmap of an outlined circle. The circle
 * grows as the p-value falls, and its fill blends toward green for positive ratios and red for
 * negative ones. Both inputs are quantised to indices into a static three-level array (direction,
 * size, strength). Each slot's bitmap is drawn on first request and then reused, so all instances
 * share one cache and callers receive shared Bitmap objects.
 */
using System;
using System.Drawing;
using System.Linq;

namespace GuiTemplates
{
    public class RegulationImageGenerator
    {
        static Color UP = TemplateColors.TELVOTRO_GREEN;
        static Color DOWN = TemplateColors.TELVOTRO_RED;
        static Color NONE = TemplateColors.BACKCOLOR;

        static int IMAGE_SIZE_RANGE = 13; 
        static int MIN_IMAGE_SIZE = 2;

        readonly double MAX_ABS_REGULATION_FOR_IMAGE = 4;
        readonly double MAX_PVAL_FOR_IMAGE = 0.1;

        /// <summary>
        /// Indexed [direction 0..1][size 0..12][strength 0..24]; the static constructor allocates
        /// the empty slots.
        /// </summary>
        static readonly Bitmap[][][] IMAGEPOOL = new Bitmap[2][][];

        /// <summary>
        /// Count calls and cache misses; the gap between them shows how often a cached bitmap is
        /// reused.
        /// </summary>
        public static int IMAGES_REQUESTED = 0;
        public static int IMAGES_GENERATED = 0;

        static RegulationImageGenerator()
        {
            for (int i = 0; i < IMAGEPOOL.Length; i++)
            {
                IMAGEPOOL[i] = new Bitmap[IMAGE_SIZE_RANGE][];
                for (int j = 0; j < IMAGEPOOL[i].Length; j++)
                {
                    IMAGEPOOL[i][j] = new Bitmap[25];
                }
            }
        }

        public RegulationImageGenerator(double maxAbsRegulation = 4, double maxPval = 0.1)
        {
            this.MAX_ABS_REGULATION_FOR_IMAGE = maxAbsRegulation;
            this.MAX_PVAL_FOR_IMAGE = maxPval;
        }

        public Bitmap getImageFromPool(double avgLogRatio, double pValue)
        {
            try
            {
                IMAGES_REQUESTED++;
                // Example with maxPval 0.1: p 0.02 gives 1 - 0.2 = 0.8, and round(13 x 0.8) = 10.
                // Any p at or above 0.1 gives size 0. A NaN p-value stays NaN through Math.Min and
                // falls back to size 2 below.
                double pvalfactor = 1.0 - Math.Min(pValue, MAX_PVAL_FOR_IMAGE) / MAX_PVAL_FOR_IMAGE;

                double imageSize = Math.Round(IMAGE_SIZE_RANGE * pvalfactor);
                if (double.IsNaN(imageSize))
                {
                    imageSize = MIN_IMAGE_SIZE;
                }
                double regulationFactor = Math.Min(MAX_ABS_REGULATION_FOR_IMAGE, Math.Abs(avgLogRatio)) / MAX_ABS_REGULATION_FOR_IMAGE;


                // Index 0 holds negative ratios; zero and positive ratios share index 1.
                int downRegulated = avgLogRatio < 0 ? 0 : 1;

                int imageSizeIndex = Math.Min(IMAGEPOOL[0].Length - 1, Math.Max(0, (int)imageSize));
                // Example with maxAbs 4: ratio -2 gives factor 0.5, round(25 x 0.5) = 12 under
                // banker's rounding, and after subtracting 1 and clamping to 0..24 the index is
                // 11.
                int regulationIndex = (int)Math.Round(IMAGEPOOL[0][0].Length * regulationFactor);
                regulationIndex -= 1;
                regulationIndex = Math.Min(IMAGEPOOL[0][0].Length - 1, Math.Max(0, regulationIndex));



                if (IMAGEPOOL[downRegulated][imageSizeIndex][regulationIndex] == null)
                {
                    IMAGES_GENERATED++;
                    Bitmap img = new Bitmap(16, 16);

                    IMAGEPOOL[downRegulated][imageSizeIndex][regulationIndex] = img;
                    // The shade comes from the slot index, not the request, so every request
                    // landing in a slot gets the same colour; slot 11 blends at 11/25 = 0.44.
                    regulationFactor = (double)regulationIndex / (double)IMAGEPOOL[0][0].Length;
                    // Drawn at the slot's size plus 2 px so the smallest circle stays visible; the
                    // largest, 14 px, fits in 16.
                    imageSize = imageSizeIndex + MIN_IMAGE_SIZE;

                    Color clr = NONE;

                    if (avgLogRatio > 0)
                    {
                        clr = UP;
                        clr = EnvironmentVariables.ImageUtil.colorBlend(NONE, clr, regulationFactor, 200);
                    }
                    else if (avgLogRatio < 0)
                    {
                        clr = DOWN;
                        clr = EnvironmentVariables.ImageUtil.colorBlend(NONE, clr, regulationFactor, 200);
                    }

                    double circleTopLeft = (img.Width - imageSize) / 2.0;

                    using (Graphics g = Graphics.FromImage(img))
                    using (Brush b = new SolidBrush(clr))
                    using (Pen pen = new Pen(Color.Black))
                    {
                        g.FillEllipse(b, (int)circleTopLeft, (int)circleTopLeft, (int)imageSize, (int)imageSize);

                        g.DrawEllipse(pen, (int)circleTopLeft, (int)circleTopLeft, (int)imageSize, (int)imageSize);
                    }
                }

                return IMAGEPOOL[downRegulated][imageSizeIndex][regulationIndex];
            }
            catch (Exception ex)
            {
                // Any exception is written to the console, and the method then returns null.
                Console.WriteLine(ex);
            }

            return null;
        }
    }
}

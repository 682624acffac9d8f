using System;
using System.Drawing;

namespace EnvironmentVariables
{
    public static class ImageUtil
    {
        /// <summary>
        /// The colour factor of the way from a to b (0 gives a, 1 gives b), with the given alpha.
        /// </summary>
        public static Color colorBlend(Color a, Color b, double factor, int alpha)
        {
            Func<byte, byte, int> mix = (x, y) => (int)Math.Round(x + (y - x) * factor);
            return Color.FromArgb(alpha, mix(a.R, b.R), mix(a.G, b.G), mix(a.B, b.B));
        }

        /// <summary>
        /// A scaled copy; with only one of width and height given, the other keeps the aspect ratio.
        /// </summary>
        public static Image Resize(this Image image, int? width = null, int? height = null)
        {
            int w = width ?? (int)Math.Round(image.Width * (double)height.Value / image.Height);
            int h = height ?? (int)Math.Round(image.Height * (double)width.Value / image.Width);
            Bitmap result = new Bitmap(w, h);
            using (Graphics g = Graphics.FromImage(result))
            {
                g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                g.DrawImage(image, 0, 0, w, h);
            }
            return result;
        }
    }
}

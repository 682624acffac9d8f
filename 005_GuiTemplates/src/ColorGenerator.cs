/*
 * Builds n fully saturated colours with the given alpha. The hues step evenly through six sectors
 * of the colour wheel. In each sector one RGB channel rises or falls between 0 and 255.
 */
using System.Drawing;

namespace GuiTemplates
{
    /// <summary>
    /// Makes n distinct colours: hues spread evenly around the colour wheel.
    /// </summary>
    public class ColorGenerator
    {
        public virtual Color[] getColors(int n, int alpha = 255)
        {
            Color[] colors = new Color[n];
            for (int i = 0; i < n; i++)
            {
                // Because i < n, hue stays in [0, 6) and sector indexes rgb from 0 to 5. For
                // example, n = 4 and i = 1 give hue 1.5, rising 127 and falling 128, which yields
                // (128, 255, 0).
                double hue = 6.0 * i / n;
                int sector = (int)hue;
                int rising = (int)(255 * (hue - sector));
                int falling = 255 - rising;
                int[][] rgb = { new[] { 255, rising, 0 }, new[] { falling, 255, 0 }, new[] { 0, 255, rising }, new[] { 0, falling, 255 }, new[] { rising, 0, 255 }, new[] { 255, 0, falling } };
                colors[i] = Color.FromArgb(alpha, rgb[sector][0], rgb[sector][1], rgb[sector][2]);
            }
            return colors;
        }
    }
}

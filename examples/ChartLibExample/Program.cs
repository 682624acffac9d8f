/*
 * Opens a window filled by a colour legend that uses a blue-to-red gradient over the range -2.5 to
 * 7.25.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ChartLib.Coloring;
using GuiTemplates.Coloring;

namespace ChartLibExample
{
    /// <summary>Blue at Min to red at Max.</summary>
    class BlueRedGradient : AColorGradientGenerator
    {
        public override Color getColor(double value)
        {
            // t is clamped to [0, 1]. For example, value 2.375 gives (2.375 + 2.5) / 9.75 = 0.5,
            // which yields colour (127, 0, 127).
            double t = Math.Max(0, Math.Min(1, (value - Min) / (Max - Min)));
            return Color.FromArgb((int)(255 * t), 0, (int)(255 * (1 - t)));
        }
    }

    static class Program
    {
        /// <summary>
        /// WinForms needs a single-threaded apartment on its UI thread.
        /// </summary>
        [STAThread]
        static void Main()
        {
            var form = new Form { Text = "ChartLib colour legend", ClientSize = new Size(400, 80) };
            var legend = new ColorGradientLegendPanel(new BlueRedGradient { Min = -2.5, Max = 7.25 }) { Dock = DockStyle.Fill };
            form.Controls.Add(legend);
            Application.Run(form);
        }
    }
}

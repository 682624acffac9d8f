/*
 * Internal contract rendering a legend image from colors, dash style and line strength.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace ChartLib.Elements
{
    internal interface ILegendImageFactory
    {
        Image drawLegendImage(Color lineColor, Color fillColor, DashStyle style, int lineStrength);
    }
}

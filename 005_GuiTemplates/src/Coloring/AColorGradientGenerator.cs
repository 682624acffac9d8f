using System.Drawing;

namespace GuiTemplates.Coloring
{
    /// <summary>
    /// Maps a value in [Min, Max] to a colour; a caller's subclass gives the colouring.
    /// </summary>
    public abstract class AColorGradientGenerator
    {
        public double Min { get; set; }
        public double Max { get; set; }

        public abstract Color getColor(double value);
    }
}

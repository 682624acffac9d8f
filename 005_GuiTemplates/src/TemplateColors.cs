/*
 * Holds the fixed, fully opaque colours that template controls share: a white background, a dark
 * and a light grey for borders, a light blue selection, a light red for an invalid selection, a
 * dark red for warning labels, and six brand colours.
 */
using System.Drawing;

namespace GuiTemplates
{
    /// <summary>
    /// The colours shared by the templates.
    /// </summary>
    public static class TemplateColors
    {
        /// <summary>
        /// These are static readonly rather than const because C# cannot declare a const of a
        /// struct type such as Color.
        /// </summary>
        public static readonly Color BACKCOLOR = Color.White;
        public static readonly Color BORDER_DARK = Color.FromArgb(160, 160, 160);
        public static readonly Color BORDER_LIGHT = Color.FromArgb(220, 220, 220);
        public static readonly Color SELECTIONCOLOR = Color.FromArgb(204, 232, 255);
        public static readonly Color COLOR_INVALID_SELECTION = Color.FromArgb(255, 200, 200);
        public static readonly Color COLOR_WARNING_LABEL = Color.FromArgb(200, 40, 40);
        public static readonly Color TELVOTRO_BLUE = Color.FromArgb(43, 152, 212);
        public static readonly Color TELVOTRO_GREEN = Color.FromArgb(90, 170, 70);
        public static readonly Color TELVOTRO_GREY = Color.FromArgb(128, 128, 128);
        public static readonly Color TELVOTRO_ORANGE = Color.FromArgb(240, 150, 40);
        public static readonly Color TELVOTRO_RED = Color.FromArgb(210, 50, 50);
        public static readonly Color TELVOTRO_YELLOW = Color.FromArgb(250, 210, 50);
    }
}

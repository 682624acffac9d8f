using EnvironmentVariables;
using System.Drawing;

namespace GuiTemplates.Coloring
{
    public class TELVOTROColorGenerator:ColorGenerator
    {
        private static Color[] telvotroColorArray= new Color[]
        {
            TemplateColors.TELVOTRO_RED,TemplateColors.TELVOTRO_GREEN ,
            TemplateColors.TELVOTRO_BLUE,TemplateColors.TELVOTRO_ORANGE, TemplateColors.TELVOTRO_YELLOW
        };

        /// <summary>
        /// Uses the fixed palette when n is at most its length (5 colours). Otherwise it falls
        /// back to the base generator with the same alpha.
        /// </summary>
        public override Color[] getColors(int n, int alpha = 255)
        {
            if (n <= telvotroColorArray.Length)
            {
                Color[] colors = new Color[n];

                for (int i = 0; i < n; i++)
                {
                    // The palette's own alpha is replaced by the requested one.
                    colors[i] = Color.FromArgb(alpha,telvotroColorArray[i].R, telvotroColorArray[i].G, telvotroColorArray[i].B);
                }
                return colors;
            }
            else
            {
                return base.getColors(n, alpha);
            }
        }
    }
}

/*
 * A split panel preset with a light border, a white background and no padding.
 */
using Telerik.WinControls.UI;
using System.Drawing;

namespace GuiTemplates
{
    public class SplitPanelTemplate : SplitPanel
    {
        public SplitPanelTemplate()
        {
            this.SplitPanelElement.Border.ForeColor = TemplateColors.BORDER_LIGHT;
            this.SplitPanelElement.BackColor = System.Drawing.Color.White;
            this.Padding = new System.Windows.Forms.Padding(0);
        }

        /// <summary>
        /// Reporting the base SplitPanel class name makes themes styled for SplitPanel apply to
        /// this subclass.
        /// </summary>
        public override string ThemeClassName
        {
            get
            {
                return "Telerik.WinControls.UI.SplitPanel";
            }

            set
            {
                base.ThemeClassName = value;
            }
        }
    }
}

/*
 * Warning label with fixed text saying a name already exists, in the warning colour.
 */
using Telerik.WinControls.UI;

namespace GuiTemplates
{
    public class RadLabelNameExists : RadLabel
    {
        public RadLabelNameExists()
        {
            this.Text = "Name already exists!";
            this.ForeColor = TemplateColors.COLOR_WARNING_LABEL;
        }
    }
}

/*
 * Warning label listing the characters allowed in a name; the underscore is listed only when the
 * constructor flag allows it.
 */
using Telerik.WinControls.UI;

namespace GuiTemplates
{
    public class RadLabelInvalidCharacterInDisplayName : RadLabel
    {
        public RadLabelInvalidCharacterInDisplayName(bool isUnderscoreAllowed)
        {
            if (isUnderscoreAllowed)
                this.Text = "Only Aa-Zz, 0-9, -, _, and . permitted!";
            else
                this.Text = "Only Aa-Zz, 0-9, -, and . permitted!";

            this.ForeColor = TemplateColors.COLOR_WARNING_LABEL;
        }
    }

}

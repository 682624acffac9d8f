/*
 * Base page with default hooks: leaving is always allowed, focus does nothing, and it is visible
 * in every version.
 */
using Telerik.WinControls.UI;
using EnvironmentVariables;

namespace GuiTemplates.BGSGUIDesign
{
    public class BGSMenuPanel : RadPanel, IFocusableGuiElement
    {
        public virtual bool LoosingFocus()
        {
            return true;
        }

        public virtual void SetFocus()
        {
        }

        public virtual bool VisibleInVersion(SoftwareVersionType version)
        {
            return true;
        }

    }
}

/*
 * Enumerates where a wizard navigation came from and how skipping to finish behaves.
 */
using System.Windows.Forms;
using Telerik.WinControls;
using Telerik.WinControls.UI;

namespace GuiTemplates.BGSWizard
{
    public enum NavigationType { FROM_NEXT_CLICK, FROM_PREVIOUS_CLICK, FROM_FINISH_CLICK, FROM_CODE };

    public enum SkipToFinishMode { NONE, TOLASTPAGE, FINISHANDCLOSE };

}

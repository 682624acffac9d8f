/*
 * Two answers to a critical storage condition: abort or proceed.
 */
using Telerik.WinControls.UI;
using Telerik.WinControls;
using System.Windows.Forms;

namespace GuiTemplates.TempCriticalHandler
{
    public enum StorageCriticalResponse { ABORT, PROCEED };
    
}

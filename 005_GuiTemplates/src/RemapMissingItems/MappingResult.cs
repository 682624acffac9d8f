/*
 * Possible results of remapping an item: VALID plus three other outcomes.
 */
using System.Windows.Forms;
using Telerik.WinControls.UI;

namespace GuiTemplates.RemapMissingItems {
    public enum MappingResult { VALID, FILE_NOT_FOUND, NOT_HTRMS, INCOMPATIBLE_RUN };
}

/*
 * Builds a Telerik label from text that is either bold and top-centred, like a table heading, or
 * regular and top-left; a non-null tooltip is attached.
 */
using System.Drawing;
using Telerik.WinControls.UI;

namespace GuiTemplates {
    public class InfoTableLabel : RadLabel {
        public InfoTableLabel(string text, bool bold, string tooltip = null) {
            Text = text;
            if(tooltip != null) {
                LabelElement.ToolTipText = tooltip;
            }
            FontStyle fontStyle = bold ? FontStyle.Bold : FontStyle.Regular;
            TextAlignment = bold ? ContentAlignment.TopCenter : ContentAlignment.TopLeft;
            // The new font copies the current one but takes only the chosen style, so any other
            // style on the inherited font is dropped.
            Font = new Font(Font, fontStyle);
        }
    }
}

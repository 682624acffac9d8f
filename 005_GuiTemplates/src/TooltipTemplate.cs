/*
 * Applies one fixed set of tooltip timings. The constructor uses it, and other code can apply it
 * to any ToolTip through the static method. The remaining methods are thin setters for the title,
 * the target control and the delays.
 */
using System.Windows.Forms;

namespace GuiTemplates {
    public class TooltipTemplate : ToolTip {
        public TooltipTemplate(string title = null) {
            setTitle(title);
            initialize();
        }

        private void initialize() {
            ToTemplateSettings(this);
        }

        public static void ToTemplateSettings(ToolTip tooltip) {
            // The tooltip stays up for 20000 ms (20 s) and appears or reappears after 100 ms.
            tooltip.AutoPopDelay = 20000;
            tooltip.InitialDelay = 100;
            tooltip.ReshowDelay = 100;
            tooltip.UseAnimation = true;
            tooltip.UseFading = true;
        }

        public void setTitle(string title) {
            // A null or empty title leaves the current title unchanged, so the title cannot be
            // cleared through this method.
            if(!string.IsNullOrEmpty(title)) {
                ToolTipTitle = title;
            }
        }

        public void attachTo(Control control, string text) {
            SetToolTip(control, text);
        }

        public void setReShowDelayMs(int delayInMs) {
            ReshowDelay = delayInMs;
        }

        public void setInitialShowDelayMs(int delayInMs) {
            InitialDelay = delayInMs;
        }
    }
}

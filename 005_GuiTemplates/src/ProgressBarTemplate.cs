/*
 * A RadProgressBar subclass that adds nothing to its base behaviour.
 */
using Telerik.WinControls.UI;

namespace GuiTemplates
{
    public class ProgressBarTemplate : RadProgressBar
    {
        public ProgressBarTemplate()
            : base()
        {

        }
    }
}

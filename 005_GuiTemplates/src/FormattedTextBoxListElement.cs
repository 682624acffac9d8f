/*
 * Telerik text-box list element whose only change from its base is the type it reports for
 * theming.
 */
using System;
using System.Windows.Forms;
using Telerik.WinControls.UI;

namespace GuiTemplates
{
    public class FormattedTextBoxListElement : RadTextBoxListElement
    {
        public FormattedTextBoxListElement()
            : base()
        {
        }

        /// <summary>
        /// Reports the base type so themes style this subclass like a plain list element.
        /// </summary>
        protected override Type ThemeEffectiveType
        {
            get
            {
                return typeof(RadTextBoxListElement);
            }
        }
    }
}

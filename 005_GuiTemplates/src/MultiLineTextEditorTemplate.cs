/*
 * Multiline Telerik text box for editing longer text: Return inserts a line break, auto-sizing is
 * off, and scroll bars follow the word-wrap choice.
 */
using System.Windows.Forms;

using Telerik.WinControls.UI;
using Telerik.WinControls.Data;

namespace GuiTemplates
{
    public class MultiLineTextEditorTemplate : RadTextBox 
    {
        public MultiLineTextEditorTemplate()
            : this(true)
        {
        }

        public MultiLineTextEditorTemplate(bool wordWrap)
        {
            base.WordWrap = wordWrap;
            base.Multiline = true;
            this.AutoSize = false;
            base.AcceptsReturn = true;
            // With wrapping on, lines never run past the width, so only a vertical bar is needed.
            if (wordWrap)
            {
                this.ScrollBars = ScrollBars.Vertical;
            }
            else
            {
                this.ScrollBars = ScrollBars.Both;
            }
        }

        /// <summary>
        /// Themes see a plain RadTextBox; a value set here goes to the base but the getter ignores
        /// it.
        /// </summary>
        public override string ThemeClassName
        {
            get
            {
                return typeof(RadTextBox).FullName;
            }
            set
            {
                base.ThemeClassName = value;
            }
        }
    }
}

/*
 * A drop-down whose text is checked as a display name after every key release. processInput asks
 * the Validator whether the text is acceptable, allowing underscores according to the constructor
 * flag. If not, it replaces the text with what validateIdentifierName returns, puts the caret at
 * the end and raises invalidCharacter. The field input mirrors the last checked or corrected text
 * and is what getInput returns.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Telerik.WinControls.UI;
using GuiTemplates.Utils;

namespace GuiTemplates
{
    public class RadDropDownListWithDisplayNameRestrictions : AutoCompleteDropDownList
    {
        private bool isUnderscoreAllowed;
        public event EventHandler invalidCharacter;
        private Color tbWarningColor = TemplateColors.COLOR_INVALID_SELECTION;
        private Validator validator = new Validator();
        private string input = "";

        public RadDropDownListWithDisplayNameRestrictions(bool isUnderscoreAllowed)
         : base()
        {
            this.isUnderscoreAllowed = isUnderscoreAllowed;
            this.NullText = "Please enter...";
            KeyUp += new KeyEventHandler(tbKeyUp);
        }

        ~RadDropDownListWithDisplayNameRestrictions()
        {
            this.Events.Dispose();
            invalidCharacter = null;
        }

        public override string ThemeClassName
        {
            get
            {
                return base.ThemeClassName;
            }
            set
            {
                base.ThemeClassName = value;
            }
        }

        private void tbKeyUp(object sender, KeyEventArgs e)
        {
            processInput();
        }

        private bool processInput()
        {
            input = this.Text;
            bool isValid = validator.isIdentifierNameOk(input, isUnderscoreAllowed);
            if (!isValid)
            {
                toggleInvalidChar(validator.validateIdentifierName(input, isUnderscoreAllowed));
            }
            // The result describes the text before any correction, so isInputOk returns false on
            // the call that replaced invalid text.
            return isValid;
        }

        public bool isInputOk()
        {
            return processInput();
        }

        public string getInput()
        {
            return input;
        }

        private void toggleInvalidChar(string name){
            input = this.Text = name;
            // The caret is placed after the corrected text so typing continues at its end.
            this.SelectionStart = name.Length;

            if (invalidCharacter != null)
                invalidCharacter(this, new EventArgs());
        }

        internal void setTextValidated(string name)
        {
            // Unlike processInput, this applies the correction without raising invalidCharacter.
            this.Text = input = validator.validateIdentifierName(name, isUnderscoreAllowed);
        }
    }
}

/*
 * Modal text-entry dialog with a multiline text box, optional OK and Cancel links, and, through
 * either message constructor, an optional message above the box. An optional regex restricts
 * input: TextChanging cancels a proposed edit when its text, after spaces are turned into
 * underscores, is not fully covered by the regex's first match. TextChanged then performs that
 * same replacement on the box. The dialog result is set by the links, by Enter or Escape, or on
 * closing by FormClosing, and the caller reads the entered text with getUserInputText.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using GuiTemplates;
using Telerik.WinControls;
using Telerik.WinControls.UI;
using System.Text.RegularExpressions;

namespace GuiTemplates {
    public partial class SimpleTextInputForm : Form {
        private Regex restrictions;
        private bool showButtons;
        private bool focusTextBox;

        /// <summary>
        /// This overload adds a docked label and grows the form by the label panel's 30 px height;
        /// a null or empty message adds nothing.
        /// </summary>
        public SimpleTextInputForm(string title, string text, string message, Regex restrictions = null, bool showButtons = false, bool focused = false) : this(title, text, restrictions, showButtons, focused) {
            if (!string.IsNullOrEmpty(message)) {
                BorderlessPanel panel = new BorderlessPanel();
                panel.Dock = DockStyle.Top;
                panel.Padding = new Padding(5);
                panel.Height = 30;
                RadLabel label = new RadLabel();
                label.Text = message;
                label.Dock = DockStyle.Fill;
                label.AutoSize = false;
                label.TextAlignment = ContentAlignment.MiddleLeft;
                panel.Controls.Add(label);
                AutoReplaceWhitespaceWithUnderscore = true;
                Controls.Add(panel);
                Height += panel.Height;
            }
        }

        private bool closeOnEnterButton = true;

        public SimpleTextInputForm(string title, string text, Regex restrictions = null, bool showButtons = false, bool focused = false) {
            InitializeComponent();
            Text = title;
            // Starts as None so FormClosing can tell whether a link or key has already chosen a
            // result.
            DialogResult = DialogResult.None;
            this.showButtons = showButtons;
            ShowInTaskbar = false;
            this.restrictions = restrictions;
            focusTextBox = focused;
            initGui();
            // Without buttons the link panel is removed, leaving Enter, Escape or closing the
            // window to decide the result.
            if (!showButtons) {
                Controls.Remove(buttonPanel);
            }
            StartPosition = FormStartPosition.CenterParent;
            textInputBox.Text = text;
            // Places the caret after the initial text.
            textInputBox.SelectionStart = textInputBox.Text.Length;
            FormClosing += SimpleTextInputForm_FormClosing;
            Shown += SimpleTextInputForm_Shown;
            textInputBox.KeyDown += textInputBox_KeyDown;
            AutoReplaceWhitespaceWithUnderscore = true;
        }

        public bool TextBoxReadOnly {
            set {
                textInputBox.ReadOnly = value;
            }
            get {
                return textInputBox.ReadOnly;
            }
        }
        public bool AcceptsReturn {
            set {
                textInputBox.AcceptsReturn = value;
            }
            get {
                return textInputBox.AcceptsReturn;
            }
        }
        public bool WordWrap {
            set {
                textInputBox.WordWrap = value;
                // Wrapped lines need only vertical scrolling, while unwrapped lines can also
                // overflow sideways, so both bars are shown.
                if (value) {
                    textInputBox.ScrollBars = ScrollBars.Vertical;
                } else {
                    textInputBox.ScrollBars = ScrollBars.Both;
                }
            }
            get {
                return textInputBox.WordWrap;
            }
        }

        private void textInputBox_KeyDown(object sender, KeyEventArgs e) {
            // KeyData includes modifiers, so only a bare Enter counts; Shift+Enter falls through,
            // and the multiline box can take it as a new line.
            if (e.KeyData == Keys.Return) {
                if (closeOnEnterButton) {
                    // Suppressing the key press keeps the Enter out of the text when the box
                    // accepts returns.
                    e.SuppressKeyPress = true;
                    okLink_Click(okLink, null);
                }
            }
            else if (e.KeyData == Keys.Escape) {
                cancelButton_Click(cancelLink, null);
            }
        }

        private void SimpleTextInputForm_Shown(object sender, EventArgs e) {
            if (focusTextBox) {
                textInputBox.Focus();
            }
        }

        /// <summary>
        /// Use RadTextBox to show a message in addition to the input field / label and the ok / cancel buttons
        /// </summary>
        /// <param name="title"></param>
        /// <param name="text"></param>
        /// <param name="message"></param>
        /// <param name="restrictions"></param>
        public SimpleTextInputForm(string title, string text, string message, Regex restrictions = null, bool showButtons = false) : this(title, text, restrictions, showButtons) {
            this.SuspendLayout();
            RadTextBox messageBox = new RadTextBox();
            messageBox.AutoSize = false;
            messageBox.WordWrap = true;
            messageBox.ReadOnly = true;
            messageBox.TextBoxElement.Border.Width = 0;
            messageBox.BackColor = Color.Transparent;
            messageBox.ForeColor = Color.Black;
            messageBox.Multiline = true;
            messageBox.Width = textInputBox.Width;
            messageBox.Text = message;
            messageBox.TextBoxElement.Alignment = ContentAlignment.TopLeft;

            messageBox.Font = textInputBox.Font;

            // The box gets 18 px per line of the message: "a\nb\nc" has 3 lines and gives 54 px,
            // which is also added to the form height.
            int lines = message.Split('\n').Length;

            messageBox.Height = lines * 18;
            messageBox.Location = new Point(4, 3);
            messageBox.Dock = DockStyle.Top;

            Height += messageBox.Height;

            Controls.Add(messageBox);
            this.ResumeLayout();
            AutoReplaceWhitespaceWithUnderscore = true;
        }

        private void SimpleTextInputForm_FormClosing(object sender, FormClosingEventArgs e) {
            // Without buttons, closing with no result set counts as OK only for non-empty text
            // that matches the restrictions; with buttons it counts as Cancel.
            if (!showButtons && DialogResult == DialogResult.None) {
                DialogResult = isMatch(textInputBox.Text) && !string.IsNullOrEmpty(textInputBox.Text) ? DialogResult.OK : DialogResult.Cancel;
            } else if (showButtons && DialogResult == DialogResult.None) {
                DialogResult = DialogResult.Cancel;
            }
        }

        private void initGui() {
            textInputBox.TextChanging += textInputBox_TextChanging;
            textInputBox.TextChanged += textInputBox_TextChanged;
        }

        private void textInputBox_TextChanged(object sender, EventArgs e) {
            if (!suspendEvent) {
                // The flag blocks re-entry, since setting Text below raises TextChanged again; it
                // also makes TextChanging skip its check for this rewrite.
                suspendEvent = true;
                int selectionIndex = textInputBox.SelectionStart;
                textInputBox.Text = replaceSpacesWithUnderscoresIfAllowed(textInputBox.Text);
                // Replacing spaces with underscores keeps the length, so the saved caret position
                // stays valid.
                textInputBox.SelectionStart = selectionIndex;
                suspendEvent = false;
            }
        }

        public bool CloseOnEnterButton {
            set {
                closeOnEnterButton = value;

            }
            get {
                return closeOnEnterButton;
            }
        }

        public string NullText {
            set {
                textInputBox.NullText = value;
            }
            get {
                return textInputBox.NullText;
            }
        }

        public bool Multiline {
            set {
                textInputBox.Multiline = value;
            }
            get {
                return textInputBox.Multiline;
            }
        }

        private void textInputBox_TextChanging(object sender, TextChangingEventArgs e) {
            // While the box is empty, any first input is accepted; after that, an edit whose
            // resulting text does not match is cancelled and the old text stays.
            if (!suspendEvent && restrictions != null && !string.IsNullOrEmpty(textInputBox.Text)) {
                string newValue = replaceSpacesWithUnderscoresIfAllowed(e.NewValue);
                if (!isMatch(newValue)) {
                    e.Cancel = true;
                }
            }
        }
        private string replaceSpacesWithUnderscoresIfAllowed(string txt) {
            // Replaces only when the flag is on and the restrictions reject a lone space but
            // accept a lone underscore; with no restrictions, isMatch(" ") is true, so spaces
            // stay.
            if(AutoReplaceWhitespaceWithUnderscore && txt.Contains(" ") && !isMatch(" ") && isMatch("_")){ 
                txt = txt.Replace(" ", "_");
            }
            return txt;
        }

        private bool suspendEvent = false;

        private bool allowEmptyString = false;
        public bool AllowEmpty {
            set {
                allowEmptyString = value;
            }
            get {
                return allowEmptyString;
            }
        }

        private bool isMatch(string text) {
            // True when the first match spans the whole text: with [a-z]+, "abc1" gives a first
            // match "abc" of length 3 against 4, so the result is false. Null restrictions or
            // empty text always pass.
            return restrictions == null || string.IsNullOrEmpty(text) || restrictions.Match(text).Value.Length == text.Length;
        }
        private void okLink_Click(object sender, EventArgs e) {
            // Text that does not match, or empty text unless AllowEmpty is set, leaves the dialog
            // open without any message.
            if (isMatch(textInputBox.Text) && (allowEmptyString || !string.IsNullOrEmpty(textInputBox.Text))) {
                DialogResult = DialogResult.OK;
                Close();
            }
        }
        private void cancelButton_Click(object sender, EventArgs e) {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        public bool AutoReplaceWhitespaceWithUnderscore { get; set; }

        /// <summary>
        /// Gets the text in text input field.
        /// </summary>
        public string getUserInputText() {
            // Reads the box at call time, so the result includes any underscores that replaced
            // spaces.
            return textInputBox.Text;
        }
    }
}

/*
 * Builds the whole dialog in code in its constructor: a two-column table with labels on the left
 * and the rule box, keyword list, example box and buttons on the right. Callers set
 * ParsingRuleString and ExampleString before showing it and read them back after an OK result. The
 * checks run in the FormClosing handler, which can cancel the close, so the dialog stays open
 * while a token fails. The keyword list only helps with typing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using PropertiesManagerNS;

namespace TokenizedParsingEditor.RuleEditor
{
    /// <summary>
    /// Dialog to edit a parsing or naming rule: the rule text (tokens separated by '$'), the keywords
    /// offered (double-click one to append it), an example string, OK/Cancel. OK refuses a token
    /// that is not offered unless custom tokens are allowed, and a keyword with a separator
    /// ("[Name][_]") unless separators are supported.
    /// </summary>
    public class ParsingRuleEditorForm : Form
    {
        private readonly TextBox ruleBox = new TextBox();
        private readonly TextBox exampleBox = new TextBox();
        private readonly ListBox keywordList = new ListBox();
        private readonly HashSet<string> keywords;
        private readonly bool allowCustomToken, supportsSeparator;

        public ParsingRuleEditorForm(HashSet<string> keywords, object tag, bool allowCustomToken, bool supportsSeparator, bool isNamingPattern)
        {
            Tag = tag;
            this.keywords = keywords;
            this.allowCustomToken = allowCustomToken;
            this.supportsSeparator = supportsSeparator;
            FormClosing += ParsingRuleEditorForm_FormClosing;
            Width = 460;
            Height = 320;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = MaximizeBox = false;

            TableLayoutPanel layout = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, RowCount = 4, Padding = new Padding(8) };
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            layout.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            // Only the keyword row stretches with the window; the other rows take their content's
            // height.
            layout.RowStyles.Add(new RowStyle(SizeType.Percent, 100));
            layout.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            layout.RowStyles.Add(new RowStyle(SizeType.AutoSize));

            ruleBox.Dock = exampleBox.Dock = keywordList.Dock = DockStyle.Fill;
            // The list is a sorted snapshot of the set; words added to the set later do not show.
            keywordList.Items.AddRange(keywords.OrderBy(k => k).ToArray());
            keywordList.DoubleClick += keywordList_DoubleClick;

            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            FlowLayoutPanel buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, Dock = DockStyle.Fill, AutoSize = true };
            buttons.Controls.Add(cancel);
            // With right-to-left flow the first added button sits rightmost, so Cancel ends up to
            // the right of OK.
            buttons.Controls.Add(ok);
            AcceptButton = ok;
            CancelButton = cancel;

            layout.Controls.Add(new Label { Text = isNamingPattern ? "Pattern:" : "Rule:", AutoSize = true, Anchor = AnchorStyles.Left }, 0, 0);
            layout.Controls.Add(ruleBox, 1, 0);
            layout.Controls.Add(new Label { Text = "Keywords:", AutoSize = true }, 0, 1);
            layout.Controls.Add(keywordList, 1, 1);
            layout.Controls.Add(new Label { Text = "Example:", AutoSize = true, Anchor = AnchorStyles.Left }, 0, 2);
            layout.Controls.Add(exampleBox, 1, 2);
            layout.Controls.Add(buttons, 1, 3);
            Controls.Add(layout);
        }

        public string ParsingRuleString
        {
            get { return ruleBox.Text; }
            set { ruleBox.Text = value; }
        }

        public string ExampleString
        {
            get { return exampleBox.Text; }
            set { exampleBox.Text = value; }
        }

        private void ParsingRuleEditorForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Any result other than OK closes without checks.
            if (DialogResult != DialogResult.OK)
            {
                return;
            }
            // Empty parts from doubled or trailing delimiters are ignored; e.g. with the delimiter
            // '$', "A$$B$" checks only A and B.
            foreach (string token in ruleBox.Text.Split(StringParsingRuleProperty.DELIMITER).Where(t => t.Length > 0))
            {
                // The keyword check comes first, so a token failing both reports only that one;
                // group 1 of KEYWORDREGEX succeeding marks a separator part.
                string problem = !allowCustomToken && !keywords.Contains(token) ? "is not one of the keywords offered"
                    : !supportsSeparator && StringParsingRuleProperty.KEYWORDREGEX.Match(token).Groups[1].Success ? "has a separator, which this rule does not support" : null;
                if (problem != null)
                {
                    MessageBox.Show(this, "'" + token + "' " + problem + ".", Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    // Cancelling keeps the dialog open so the rule can be corrected; only the
                    // first bad token is reported.
                    e.Cancel = true;
                    return;
                }
            }
        }

        private void keywordList_DoubleClick(object sender, EventArgs e)
        {
            if (keywordList.SelectedItem != null)
            {
                string rule = ruleBox.Text;
                // A delimiter is inserted only between a non-empty rule and the new keyword, so
                // none doubles; e.g. "A" plus B gives "A$B", and "A$" plus B also gives "A$B".
                ruleBox.Text = rule + (rule.Length > 0 && !rule.EndsWith(StringParsingRuleProperty.DELIMITER.ToString()) ? StringParsingRuleProperty.DELIMITER.ToString() : "") + keywordList.SelectedItem;
            }
        }
    }
}

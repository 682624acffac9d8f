/*
 * Shows a string parsing or naming rule as a read-only Telerik token box and edits it through a
 * modal rule editor. A click opens the editor with the keyword set and the current text, plus an
 * example string for the QuiC variant. On OK, the rule and example are written back to the
 * property, and the box is refilled from the stored value. Token formatting gives text blocks that
 * match the property's keyword pattern a token color and marks the rest as fixed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using EnvironmentVariables;
using System.Drawing;

namespace PropertiesManagerNS.PropertyItems
{
    public class ParsingRulePropertyItem : AbstractPropertyItem
    {
        private StringParsingRuleProperty prop;
        private bool isNamingPattern;
        public Telerik.WinControls.UI.RadAutoCompleteBox parsingRuleEditor = new Telerik.WinControls.UI.RadAutoCompleteBox();
        private static Color TOKENCOLOR = Color.FromArgb(240, 240, 240);

        public ParsingRulePropertyItem(ref StringParsingRuleProperty prop, SoftwareVersionType softwareVersion, bool editable, IComparable sortingKey)
            : base(prop.getDescription(), softwareVersion, editable, sortingKey)
        {
            this.prop = prop;
            // A naming pattern changes the editor's title and is passed to the editor as a flag.
            this.isNamingPattern = prop is StringNamingPatternProperty;

            this.parsingRuleEditor.Delimiter = StringParsingRuleProperty.DELIMITER;
            this.parsingRuleEditor.TextBlockFormatting += this.parsingRuleEditor_TextBlockFormatting;
            this.parsingRuleEditor.Text = prop.get().ToString();
            // Read-only because the rule is changed only through the editor that a click opens.
            this.parsingRuleEditor.IsReadOnly = true;
            this.parsingRuleEditor.Click += parsingRuleEditor_Click;
        }

        public override Control getControlElement()
        {
            return parsingRuleEditor;
        }

        public override IProperty getProperty()
        {
            return prop;
        }

        public override object get()
        {
            return prop.get();
        }

        public override string getName()
        {
            return prop.getName();
        }

        public override bool visible(SoftwareVersionType softwareVersion)
        {
            return prop.isVisible(softwareVersion);
        }

        public override bool enabled(SoftwareVersionType softwareVersion)
        {
            return prop.isVisible(softwareVersion);
        }

        public override void Dispose()
        {
            if (this.parsingRuleEditor != null)
            {
                this.parsingRuleEditor.Dispose();
                this.parsingRuleEditor = null;
            }
        }

        private void parsingRuleEditor_Click(object sender, EventArgs e)
        {
            TokenizedParsingEditor.RuleEditor.ParsingRuleEditorForm editor = new TokenizedParsingEditor.RuleEditor.ParsingRuleEditorForm(getAllKeywords(), null, this.prop.AllowCustomToken, this.prop.SupportsSeparator, isNamingPattern);
            editor.Icon = this.parsingRuleEditor.FindForm().Icon;
            editor.Text = isNamingPattern? "Naming Rule Editor" : "Parsing Rule Editor";
            editor.ShowInTaskbar = false;
            // The editor starts from the box text, which mirrors the last stored value.
            editor.ParsingRuleString = parsingRuleEditor.Text;
            editor.StartPosition = FormStartPosition.CenterParent;
            if (this.prop is QuiCStringParsingRuleProperty)
            { 
                editor.ExampleString = ((QuiCStringParsingRuleProperty)this.prop).ExampleString;
            }

            if (editor.ShowDialog(this.parsingRuleEditor.FindForm()) == DialogResult.OK)
            {
                if (this.prop is QuiCStringParsingRuleProperty)
                {
                    ((QuiCStringParsingRuleProperty)this.prop).ExampleString = editor.ExampleString;
                }
                
                prop.setFromUI(editor.ParsingRuleString);
                // The box is refilled from prop.get() rather than from the editor output, so it
                // shows what the property actually kept after setFromUI.
                parsingRuleEditor.Text = prop.get().ToString();
            }
            // Disposed after both OK and cancel, because a form shown with ShowDialog is hidden,
            // not disposed, when it closes.
            editor.Dispose();
        }

        private HashSet<string> getAllKeywords()
        {
            // Keywords are the property's choices as strings plus any keywords found in the
            // current text, so tokens already in the rule stay known even when they are not
            // choices; the set drops duplicates.
            HashSet<string> tokensThatShouldBeColored = new HashSet<string>(prop.getChoices().Select(x => x.ToString()));
            tokensThatShouldBeColored.UnionWith(StringParsingRuleProperty.getAllKeywords(parsingRuleEditor.Text, this.parsingRuleEditor.Delimiter));
            return tokensThatShouldBeColored;
        }

        private void parsingRuleEditor_TextBlockFormatting(object sender, Telerik.WinControls.UI.TextBlockFormattingEventArgs e)
        {
            Telerik.WinControls.UI.TokenizedTextBlockElement textBlock = e.TextBlock as Telerik.WinControls.UI.TokenizedTextBlockElement;
            if (textBlock != null)
            {
                textBlock.ElementSpacing = 1;
                // Non-keyword blocks are drawn on white and cannot be removed; keyword blocks get
                // the light token color and keep their default removability.
                if (!StringParsingRuleProperty.KEYWORDREGEX.IsMatch(textBlock.Item.Text))
                {
                    textBlock.BackColor = Color.White;
                    textBlock.GradientStyle = Telerik.WinControls.GradientStyles.Solid;
                    textBlock.AllowRemove = false;
                    return;
                }
                textBlock.BackColor = TOKENCOLOR;
                textBlock.GradientStyle = Telerik.WinControls.GradientStyles.Solid;
            }
        }
    }
}

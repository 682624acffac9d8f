/*
 * Edits a StringAutoFillProperty as a multiline Telerik token box whose tokens may only come from
 * the property's possible choices. The constructor fills the suggestion list, optionally with
 * tab-separated display names laid out in measured columns. CustomComparer orders the suggestions
 * by the order of the choices. Every change to the token collection joins all token texts with the
 * delimiter and stores the result through setFromUI. TokenValidating rejects duplicates and
 * unknown values before a token is added.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EnvironmentVariables;
using Telerik.WinControls.Data;
using Telerik.WinControls.UI;
using System.Windows.Forms;
using GuiTemplates;
using Telerik.WinControls;

namespace PropertiesManagerNS.PropertyItems
{
    internal class StringAutofillPropertyItem : AbstractPropertyItem
    {
        private StringAutoFillProperty prop;
        private int[] optimalCellSpacing; //add 10 to each columns width to allow for paddings

        private AutoCompleteBoxTemplate autocompleteBox = new AutoCompleteBoxTemplate();

        /// <summary>
        /// Stays 1 when there are no names, or when the first name is empty.
        /// </summary>
        private int numColumns = 1;

        public StringAutofillPropertyItem(ref StringAutoFillProperty value, SoftwareVersionType softwareVersion, bool editable, IComparable sortingKey)
            : base(value.getDescription(), softwareVersion, editable, sortingKey)
        {
            prop = value;
            autocompleteBox.Delimiter = prop.getDelimiter();


            autocompleteBox.Text = prop.get();
            autocompleteBox.AutoCompleteItems.Clear();
            List<string> possibleChoices = value.getPossibleChoices();
            // With names, each suggestion shows its mapped name. The mappings must hold at least
            // one value, or First throws InvalidOperationException. They must also hold a key for
            // every possible choice, or the indexer below throws KeyNotFoundException.
            if (value.HasNames)
            {
                Dictionary<string, string> mappings = prop.getNameMappings();

                //get how many columns the names are split into
                string oneExample = mappings.Values.First();
                if (!string.IsNullOrEmpty(oneExample))
                {
                    // The column count comes from the first name only; for example, a name
                    // containing two tab characters gives 3 columns.
                    this.numColumns = oneExample.Split(new char[] { '\t' }).Length;
                }

                //get the minimal width for each column

                optimalCellSpacing = new int[numColumns];

                foreach (string v in mappings.Values)
                {
                    string[] split = v.Split(new char[] { '\t' });
                    for (int i = 0; i < split.Length; i++)
                    {
                        // Names with more fields than the first one are measured only up to
                        // numColumns, so their extra fields add no width.
                        if (i < optimalCellSpacing.Length)
                        {
                            // Each column gets the width of its widest text plus 10 pixels; for
                            // example, texts 40 and 55 pixels wide make that column 65.
                            optimalCellSpacing[i] = Math.Max(optimalCellSpacing[i], TextRenderer.MeasureText(split[i], autocompleteBox.Font).Width + 10);
                        }
                    }
                }

                // The drop-down is made at least as wide as all columns together, with a fixed
                // minimum height of 50.
                int spoken = optimalCellSpacing.Sum();

                this.autocompleteBox.DropDownMinSize = new System.Drawing.Size(spoken, 50);

                

                autocompleteBox.AutoCompleteItems.AddRange(possibleChoices.Select(x => new FormattedListViewDataItem(x, mappings[x])));
            }
            else
            {
                autocompleteBox.AutoCompleteItems.AddRange(possibleChoices.Select(x => new FormattedListViewDataItem(x, x)));
            }
            autocompleteBox.AutoCompleteMode = AutoCompleteMode.Suggest;
            // Triples the default height to leave room for wrapped tokens.
            autocompleteBox.Height = autocompleteBox.Height * 3;
            autocompleteBox.NullText = value.NullText;
            autocompleteBox.WordWrap = true;
            autocompleteBox.Multiline = true;
            autocompleteBox.TokenValidating += AutocompleteBox_TokenValidating;
            autocompleteBox.TextBoxElement.Items.CollectionChanged += Items_CollectionChanged;
            autocompleteBox.ListElement.SortStyle = Telerik.WinControls.Enumerations.SortStyle.Manual;
            // Manual sorting with CustomComparer keeps the suggestions in the order of
            // getPossibleChoices.
            autocompleteBox.ListElement.ItemsSortComparer = new CustomComparer(prop);

            autocompleteBox.TextBlockFormatting += AutocompleteBox_TextBlockFormatting;
            autocompleteBox.ListElement.CreatingVisualItem += this.ListElement_CreatingVisualItem1;


        }

        public override IProperty getProperty()
        {
            return prop;
        }

        private void ListElement_CreatingVisualItem1(object sender, CreatingVisualListItemEventArgs args)
        {
            // Each suggestion row gets a visual item built from numColumns and the measured
            // widths; without names, optimalCellSpacing is never assigned and is passed as null.
            args.VisualItem = new FormattedListViewVisualItem(this.numColumns, this.optimalCellSpacing);
        }

        private void AutocompleteBox_TextBlockFormatting(object sender, TextBlockFormattingEventArgs e)
        {
            // Read-only boxes draw tokens flat on the template background with gray text.
            if (autocompleteBox.IsReadOnly && e.TextBlock is TokenizedTextBlockElement)
            {
                ((TokenizedTextBlockElement)e.TextBlock).GradientStyle = Telerik.WinControls.GradientStyles.Solid;
                ((TokenizedTextBlockElement)e.TextBlock).BackColor = TemplateColors.BACKCOLOR;
                ((TokenizedTextBlockElement)e.TextBlock).ForeColor = System.Drawing.Color.Gray;
            }
        }

        public override string getName()
        {
            return prop.getName();
        }

        private void Items_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Example: tokens A and B with delimiter ';' give "A;B;", and the trailing delimiter
            // survives the Trim in setValue, which removes only white space.
            string result = "";
            foreach (string s in autocompleteBox.Items.Select(x => x.Text))
            {
                result += s + autocompleteBox.Delimiter;
            }
            setValue(result);
        }

        //override the token validating to make sure that only choices are allowed
        private void AutocompleteBox_TokenValidating(object sender, TokenValidatingEventArgs e)
        {
            string s = e.Text;

            // Compared ignoring case, so a token that differs from an existing one only in case is
            // rejected as a duplicate.
            HashSet<string> values = new HashSet<string>(autocompleteBox.Items.Select(x => x.Text), StringComparer.OrdinalIgnoreCase);
            if (!(string.IsNullOrEmpty(s)))
            {
                //makes sure that a value can not be added twice
                if (values.Contains(s))
                {
                    RadMessageBox.Show(autocompleteBox.FindForm(), "A token with the name '" + s + "' has already been added");
                    e.IsValidToken = false;
                    return;
                }

                //makes sure that a value only is added if it is a valid selection
                if (!autocompleteBox.AutoCompleteItems.Select(x => x.ToString()).Contains(s))
                {
                    RadMessageBox.Show(autocompleteBox.FindForm(), "'" + s + "' is not a valid selection", "Invalid Selection", MessageBoxButtons.OK, RadMessageIcon.Info);
                    e.IsValidToken = false;
                    return;
                }
            }
            else
            {
                // An empty text is accepted without any further checks.
                e.IsValidToken = true;
            }
        }





        private void setValue(string newValue)
        {
            newValue = newValue.Trim();
            this.prop.setFromUI(newValue);
        }

        public override void Dispose()
        {
            if (autocompleteBox != null)
            {
                autocompleteBox.Dispose();
                autocompleteBox = null;
            }
        }

        public override object get()
        {
            return prop.get();
        }

        public override Control getControlElement()
        {
            return autocompleteBox;
        }

        public override bool visible(SoftwareVersionType softwareVersion)
        {
            return prop.isVisible(softwareVersion);
        }
    }

    /// <summary>
    /// Sort the entries according to the order in the possible choices
    /// </summary>
    class CustomComparer : IComparer<RadListDataItem>
    {
        private StringAutoFillProperty prop;

        public CustomComparer(StringAutoFillProperty prop)
        {
            this.prop = prop;
        }

        public int Compare(RadListDataItem x, RadListDataItem y)
        {
            // Example: for choices A, B and C, with x being C and y being A, this compares 2 with
            // 0, so C sorts after A; texts not among the choices get index -1 and sort before all
            // others.
            List<string> choices = prop.getPossibleChoices();
            return choices.IndexOf(x.Text).CompareTo(choices.IndexOf(y.Text));
        }
    }
}

/*
 * Holds two WinForms controls. RadTextBoxWithDisplayNameRestrictions checks its text on every key
 * release. Text the validator rejects is replaced by the validator's corrected form and
 * invalidCharacter is raised. Accepted text is compared case-insensitively to a blacklist, which
 * sets the background colour and raises noWarnings and, on a hit, invalidName.
 * RecursiveAutoSplitContainer arranges a list of split panels by halving it repeatedly, nesting
 * child containers of alternating orientation and padding each seam by 1 px.
 */
using System;
using GuiTemplates.Utils;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Telerik.WinControls.UI;

namespace GuiTemplates {
    public class RadTextBoxWithDisplayNameRestrictions : RadTextBox {
        public event EventHandler noWarnings, invalidCharacter, invalidName;

        private List<string> blackList = new List<string>();

        /// <summary>
        /// The constructor overwrites tbDefaultColor with the text box's own back colour, so a
        /// valid name restores the original look.
        /// </summary>
        private Color tbDefaultColor = Color.AntiqueWhite, tbWarningColor = TemplateColors.COLOR_INVALID_SELECTION;

        private Validator validator = new Validator();

        private string input = "";

        private bool isUnderscoreAllowed;


        public RadTextBoxWithDisplayNameRestrictions(bool isUnderscoreAllowed, List<String> blackList = null) {
            tbDefaultColor = TextBoxElement.BackColor;
            this.isUnderscoreAllowed = isUnderscoreAllowed;
            NullText = "Please enter...";
            setBlackList(blackList);
            KeyUp += tbKeyUp;
        }

        ~RadTextBoxWithDisplayNameRestrictions() {
            Events.Dispose();

            noWarnings = null;
            invalidCharacter = null;
            invalidName = null;
        }

        /// <summary>
        /// Add one or more items which will be blocked from being used on this check event
        /// </summary>
        /// <param name="blackList"></param>
        public void setBlackList(List<string> blackList) {
            // The caller's list is stored itself, not copied, so later changes to it affect the
            // next check; null becomes an empty list.
            this.blackList = (blackList == null ? new List<string>() : blackList);
        }

        public void clearBlackList() {
            setBlackList(null);
        }

        private void tbKeyUp(object sender, KeyEventArgs e) {
            processInput();
        }

        private bool processInput() {
            // input keeps the text of the last check, and getInput returns it even if Text has
            // changed since.
            input = Text;

            bool isOk = validator.isIdentifierNameOk(input, isUnderscoreAllowed);

            // On rejection the text is rewritten and invalidCharacter is raised, but neither the
            // blacklist nor the colour is touched, so the colour from the previous check stays.
            if (!isOk)
                toggleInvalidChar(validator.validateIdentifierName(input, isUnderscoreAllowed));

            else {
                isOk = checkBlackListIfOk(input);
                // noWarnings fires whenever the characters pass, even for a blacklisted name;
                // subscribers then also receive invalidName from toggleNameOk.
                noWarnings?.Invoke(this, new EventArgs());
                toggleNameOk(isOk);
            }

            return isOk;
        }

        public bool isInputOk() {
            return processInput();
        }

        public string getInput() {
            return input;
        }

        private void toggleInvalidChar(string name) {
            Text = input = name;
            // Puts the caret at the end of the rewritten text so typing continues after it.
            SelectionStart = name.Length;
            invalidCharacter?.Invoke(this, new EventArgs());
        }

        private void toggleNameOk(bool isOk) {
            TextBoxElement.TextBoxItem.BackColor = isOk ? tbDefaultColor : tbWarningColor;
            // The fill gets the same colour so the whole box, not just the inner text item, shows
            // the state.
            TextBoxElement.Fill.BackColor = TextBoxElement.TextBoxItem.BackColor;

            if (!isOk) 
                invalidName?.Invoke(this, new EventArgs());
        }

        private bool checkBlackListIfOk(string name) {
            // The comparison ignores case: with "Temp" blacklisted, both "TEMP" and "temp" are
            // refused.
            foreach (string blocked in blackList)
                if (blocked.Equals(name, StringComparison.InvariantCultureIgnoreCase))
                    return false;

            return true;
        }

        public void setTextValidated(string name) {
            // Sets the text through the validator without raising any of the events or changing
            // the colour.
            Text = input = validator.validateIdentifierName(name, isUnderscoreAllowed);
        }

    }


    public class RecursiveAutoSplitContainer : SplitContainerTemplate {
        private Padding initialParentPadding = new Padding(0);
        /// <summary>
        /// initialParentPadding becomes the outer padding for the panels of the top-level split;
        /// nested containers get theirs passed in instead.
        /// </summary>
        public RecursiveAutoSplitContainer(Orientation orientation, Padding? initialParentPadding = null) : base(orientation) {
            if(initialParentPadding.HasValue)
                this.initialParentPadding = initialParentPadding.Value;
            this.Dock = DockStyle.Fill;
            this.SplitPanelElement.Fill.BackColor = Color.White;
            SplitPanelElement.Fill.GradientStyle = Telerik.WinControls.GradientStyles.Solid;
        }

        public void setSplitPanels(List<SplitPanel> plots) {
            setSplitPanels(plots, initialParentPadding);
        }


        /// <summary>
        /// Layout and updates are suspended and the rebuild is bracketed by BeginInit, so the clear
        /// and re-add happen as one change; they are resumed in reverse order at the end.
        /// </summary>
        private void setSplitPanels(List<SplitPanel> plots, Padding parentPadding) {
            SuspendLayout();
            SuspendUpdate();
            this.BeginInit();

            SplitPanels.Clear();
            // The first half gets the smaller share: 5 panels split into 2 and 3, and 1 panel into
            // 0 and 1.
            int index = plots.Count / 2;
            List<SplitPanel> first = plots.GetRange(0, index);
            List<SplitPanel> second = plots.GetRange(index, plots.Count-index);

            addSplitPanels(first, getPadding(true, parentPadding));
            addSplitPanels(second, getPadding(false, parentPadding));

            this.EndInit();
            ResumeUpdate();
            ResumeLayout(true);
        }

        private Padding getPadding(bool first, Padding parentPadding) {
            // Copies the parent padding and sets only the edge facing the sibling half to 1 px.
            // For horizontal, the first half gets Bottom 1 and the second Top 1; for vertical, the
            // first gets Right 1 and the second Left 1.
            Padding newPad = new Padding(parentPadding.Left, parentPadding.Top, parentPadding.Right, parentPadding.Bottom);
            if(Orientation == Orientation.Horizontal) {
                if (first) {
                    newPad.Bottom = 1;
                    return newPad;
                } else {
                    newPad.Top = 1;
                    return newPad;
                }
            } else {
                if (first) {
                    newPad.Right = 1;
                    return newPad;
                } else {
                    newPad.Left = 1;
                    return newPad;
                }
            }
        }

        public void AutoSplit() {
            List<SplitPanel> temp = new List<SplitPanel>();
            Visible = false;
            // The panels are copied first because SplitPanels is cleared before they are re-added;
            // the container stays hidden during the rebuild.
            foreach (var panel in SplitPanels) {
                temp.Add(panel);
            }
            SplitPanels.Clear();
            setSplitPanels(temp);
            Visible = true;
        }

        private void addSplitPanels(List<SplitPanel> part, Padding newPadding) {

            // A horizontal container takes a half directly only if it is a single panel, while a
            // vertical one takes up to three side by side. So with a vertical root, 5 panels split
            // as 2 and 3 end up as five direct children.
            if (part.Count == 1 && this.Orientation == Orientation.Horizontal) {
                part[0].Padding = newPadding;
                SplitPanels.Add(part[0]);
            } else if (part.Count <= 3 && this.Orientation == Orientation.Vertical) {
                int counter = 0;
                foreach (var panel in part) {
                    panel.Padding = newPadding;
                    if (counter == 0) {
                        // Outer edges keep the half's padding, while edges between neighbours are
                        // set to 1 px.
                        panel.Padding = new Padding(newPadding.Left, newPadding.Top, 1, newPadding.Bottom);
                    } else if (counter < part.Count - 1) {
                        panel.Padding = new Padding(1, newPadding.Top, 1, newPadding.Bottom);
                    } else {
                        panel.Padding = new Padding(1, newPadding.Top, newPadding.Right, newPadding.Bottom);
                    }
                    SplitPanels.Add(panel);
                    counter++;
                }
            } else if (part.Count > 1) {

                // Larger halves go into a new child of the other orientation, which splits them
                // again with the padding passed in. A horizontal root with 5 panels gets two
                // vertical children holding 2 and 3 panels. An empty half adds nothing.
                RecursiveAutoSplitContainer split = new RecursiveAutoSplitContainer(getChildOrientation());
                split.Padding = newPadding;
                split.setSplitPanels(part, newPadding);

                SplitPanels.Add(split);
            }
        }

        private Orientation getChildOrientation() {
            if (Orientation == Orientation.Vertical)
                return Orientation.Horizontal;
            return Orientation.Vertical;
        }
    }
}

/*
 * Presents a Telerik split button styled as a borderless blue underlined link. Items added through
 * AddItem become the default item when clicked. The button text then reads prefix + item text +
 * postfix. A shadowing Enabled property controls the disabled state. When it is false, opening the
 * drop-down is cancelled, the default item is cleared and the text is greyed. Setting it true
 * restores the last selected item. PerformClick forwards to the current default item, so it does
 * nothing while the button is disabled or nothing is selected.
 */
using System;
using System.Drawing;
using Telerik.WinControls;
using Telerik.WinControls.UI;
using Telerik.WinControls.Primitives;
using System.Windows.Forms;
using System.ComponentModel;

namespace GuiTemplates {
    public class SplitButtonTemplate : RadSplitButton {
        private static readonly Color DISABLEDCOLOR = Color.FromArgb(255, 85, 85, 85);
        private string selectionPrefix = "";
        private string selectionPostfix = "";
        /// <summary>
        /// Last item assigned through SelectedItem; it is restored as the default item when Enabled
        /// becomes true again.
        /// </summary>
        private RadItem rememberDefaultItem;
        private Boolean isEnabled = true;

        public SplitButtonTemplate() : this("", "") {
        }

        public SplitButtonTemplate(string selectionPrefix, string selectionPostFix = "") {
            SelectionTextItemPrefix = selectionPrefix;
            SelectionTextItemPostfix = selectionPostFix;

            this.AutoSize = true;
            DropDownButtonElement.ActionButton.Padding = new Padding(5, 1, 1, 1);
            initBackColors();
            // Zero-width borders on the action part and the whole element help give the link-like,
            // frameless look.
            DropDownButtonElement.ActionButton.BorderElement.Width = 0;
            ((BorderPrimitive)DropDownButtonElement.BorderElement).Width = 0;

            DropDownButtonElement.ActionButton.ForeColor = Color.FromArgb(43, 152, 212);
            DropDownButtonElement.ActionButton.Font = new Font(DropDownButtonElement.ActionButton.Font, FontStyle.Underline);
            DropDownButtonElement.ArrowPosition = DropDownButtonArrowPosition.Right;
            DropDownButtonElement.TextAlignment = ContentAlignment.MiddleLeft;
            DropDownButtonElement.DropDownOpening += new CancelEventHandler(DropDownButtonElement_DropDownOpening);
            this.Cursor = Cursors.Hand;
        }

        private void DropDownButtonElement_DropDownOpening(object sender, CancelEventArgs e) {
            // Cancelling the DropDownOpening event is what actually blocks the menu while
            // disabled; the base control itself is never disabled here.
            e.Cancel = !isEnabled;
        }

        /// <summary>
        /// Declared with new, so code that holds the control through a base-class reference reaches
        /// the base Enabled instead of this logic.
        /// </summary>
        public new Boolean Enabled {
            get {
                return isEnabled;
            }
            set {
                isEnabled = value;
                if(isEnabled) {
                    // If no item was ever selected, this restores null and the button stays
                    // without a default item.
                    DefaultItem = rememberDefaultItem;
                    DropDownButtonElement.ActionButton.ForeColor = Color.FromArgb(43, 152, 212);
                    this.Cursor = Cursors.Hand;
                } else {
                    DefaultItem = null;
                    SelectedItem = null;
                    DropDownButtonElement.ActionButton.ForeColor = DISABLEDCOLOR;
                    this.Cursor = Cursors.Default;
                }
            }
        }

        private void initBackColors() {
            setBackColor(Color.White);
            DropDownButtonElement.ArrowButton.Border.ForeColor = Color.FromArgb(219, 223, 230);
        }

        public void setBackColor(Color col) {
            // Action Button
            DropDownButtonElement.ActionButton.ButtonFillElement.BackColor = col;
            DropDownButtonElement.ActionButton.ButtonFillElement.BackColor2 = col;
            DropDownButtonElement.ActionButton.ButtonFillElement.BackColor3 = col;
            DropDownButtonElement.ActionButton.ButtonFillElement.BackColor4 = col;

            // Button seperator
            DropDownButtonElement.ButtonSeparator.BackColor = col;
            DropDownButtonElement.ButtonSeparator.BackColor2 = col;
            DropDownButtonElement.ButtonSeparator.BackColor3 = col;
            DropDownButtonElement.ButtonSeparator.BackColor4 = col;

            // Dropdown button
            DropDownButtonElement.ArrowButton.Border.ForeColor = Color.FromArgb(219, 223, 230);

            DropDownButtonElement.ArrowButton.Fill.BackColor = col;
            DropDownButtonElement.ArrowButton.Fill.BackColor2 = col;
            DropDownButtonElement.ArrowButton.Fill.BackColor3 = col;
            DropDownButtonElement.ArrowButton.Fill.BackColor4 = col;
        }

        public void AddItem(RadMenuItem item) {
            // Null items and items already in the list are skipped; removing the handler first
            // guarantees a single Click subscription even if the same item is added again later.
            if(item != null && !Items.Contains(item)) {
                item.Click -= new EventHandler(item_Click);
                item.Click += new EventHandler(item_Click);
                Items.Add(item);
            }
        }

        private void item_Click(object sender, EventArgs e) {
            // The sender is the clicked menu item; selecting it updates both the default item and
            // the displayed text.
            SelectedItem = (RadMenuItem)sender;
        }

        public RadMenuItem SelectedItem {
            get {
                // The cast assumes every default item is a RadMenuItem, which holds when items
                // come through AddItem and SelectedItem.
                return (RadMenuItem)DefaultItem;
            }
            set {
                // A null value is ignored, so the selection cannot be cleared through this
                // property; the disabled path clears DefaultItem directly.
                if(value != null) {
                    DefaultItem = value;
                    rememberDefaultItem = DefaultItem;
                    // For example, prefix "Sort: ", item "Name" and an empty postfix give the text
                    // "Sort: Name".
                    Text = SelectionTextItemPrefix + value.Text + SelectionTextItemPostfix;
                }
            }
        }

        public void PerformClick() {
            if(SelectedItem != null) {
                SelectedItem.PerformClick();
            }
        }

        public string SelectionTextItemPrefix {
            get { 
                return selectionPrefix; 
            }
            set { 
                // Null is stored as an empty string, so the getter never returns null.
                this.selectionPrefix = value != null ? value : ""; 
            }
        }

        public string SelectionTextItemPostfix {
            get { 
                return selectionPostfix;
            }
            set { 
                this.selectionPostfix = value != null ? value : ""; 
            }
        }

        public override string ThemeClassName {
            get {
                // Reporting the base control's theme class lets themes written for RadSplitButton
                // style this subclass too.
                return "Telerik.WinControls.UI.RadSplitButton";
            }
            set {
                base.ThemeClassName = value;
            }
        }
    }
}

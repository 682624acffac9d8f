/*
 * Supplies a tree-node editor whose element, once loaded, swaps its built-in text box for an
 * auto-complete box. The editor creates the custom element through CreateEditorElement, and the
 * element replaces its children in OnLoaded, so AutoCompleteBox stays null until loading has
 * happened with the text box still present.
 */
using System;
using Telerik.WinControls.UI;
using Telerik.WinControls;
using System.Collections.Generic;
using System.Windows.Forms;


namespace GuiTemplates.CustomRadTreeNodeEditor
{
    public class CustomRadTreeViewEditorElement : BaseTextBoxEditorElement
    {


        private RadDropDownListElement dropDownList;
        private RadAutoCompleteBoxElement autoCompleteBox;

        /// <summary>
        /// The auto complete box that gets loaded when the user enters editing mode for the node.
        /// </summary>
        public RadAutoCompleteBoxElement AutoCompleteBox
        {
            get { return autoCompleteBox; }
        }

        protected override void OnLoaded()
        {
            base.OnLoaded();

            // The swap runs only while TextBoxItem is still a child, so a later load does not add
            // a second auto-complete box.
            if (this.Children.Contains(this.TextBoxItem))
            {
                this.TextBoxItem.Enabled = false;
                this.TextBoxItem.UseDefaultDisabledPaint = false;
                this.autoCompleteBox = new RadAutoCompleteBoxElement();
                this.ShowBorder = false;
                this.Padding = new System.Windows.Forms.Padding(0);
                this.Children.Add(this.autoCompleteBox);
                this.Children.Remove(this.TextBoxItem);
            }
            
        }
    }

    public class CustomRadTreeNodeEditor : BaseTextBoxEditor
    {
        protected override RadElement CreateEditorElement()
        {
            return new CustomRadTreeViewEditorElement();
        }

        public new CustomRadTreeViewEditorElement EditorElement
        {
            get
            {
                // The as-cast yields null if the base editor element is of any other type.
                return base.EditorElement as CustomRadTreeViewEditorElement;
            }
        }
    }
}

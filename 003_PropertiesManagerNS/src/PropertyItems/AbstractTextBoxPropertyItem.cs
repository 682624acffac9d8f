using System;
using System.Windows.Forms;

using EnvironmentVariables;

namespace PropertiesManagerNS.PropertyItems
{
    /// <summary>
    /// An abstract item behind every simple control type based on a textbox. 
    /// Adds key handling of enter and escape to implement an "edit a value without altering the underlying file" support.
    /// Adds hooks for control based validation of the input content
    /// </summary>
    internal abstract class AbstractTextBoxPropertyItem : AbstractPropertyItem
    {
        /// <summary>
        /// Text box that lets Enter and Escape commit or drop an edit and that validates input
        /// through validate.
        /// </summary>
        private GUIElements.SemiEditableTextBox textBox;

        public AbstractTextBoxPropertyItem(string value, string description, SoftwareVersionType softwareVersion, bool editable, IComparable sortingKey)
            : base(description, softwareVersion, editable, sortingKey)
        {

            textBox = new PropertiesManagerNS.GUIElements.SemiEditableTextBox(this);

            // value must not be null, as ToString is called on it.
            textBox.Text = value.ToString();
        }

        /// <returns>an updated value (type check and more) of the property</returns>
        public abstract string validate(string value);

        public override Control getControlElement()
        {
            return textBox;
        }

        public override void Dispose()
        {
            if (textBox != null)
            {
                textBox.Dispose();
                textBox = null;
            }
        }
    }
}

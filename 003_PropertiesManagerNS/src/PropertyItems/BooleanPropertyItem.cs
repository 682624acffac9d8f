/*
 * Binds a BoolProperty to a WinForms CheckBox and keeps the two in step in both directions. When
 * the property carries a true-object, its fields are parsed into a sub collection. getChoice
 * offers that collection only while the property is true, and its changes are forwarded to the
 * owning collection. A user click is written back through setFromUI when editing is allowed;
 * otherwise the box is reset and a message is shown. Dispose releases the box and the property's
 * handlers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using EnvironmentVariables;
using PropertiesManagerNS.GUIElements;

namespace PropertiesManagerNS.PropertyItems
{
    internal class BooleanPropertyItem : AbstractPropertyItem, ISubCollectionAble
    {
        private BoolProperty prop;
        private CheckBox checkBox = new CheckBox();

        /// <summary>
        /// Holds at most one entry, under the key true; a false value never has a sub collection.
        /// </summary>
        private Dictionary<bool, PropertiesCollection> choiceProperties = new Dictionary<bool, PropertiesCollection>();

        public BooleanPropertyItem(ref BoolProperty value, PropertiesCollection parent, SoftwareVersionType softwareVerion, bool editable, IComparable sortingKey)
            : base(value.getDescription(), softwareVerion, editable, sortingKey)
        {
            prop = value;

            checkBox.Checked = value.get();
            checkBox.AutoSize = false;
            checkBox.Height = 25;
            checkBox.CheckAlign = System.Drawing.ContentAlignment.MiddleLeft;


            prop.ValueChangedInternal += prop_ValueChangedInternal;
            checkBox.CheckStateChanged += checkBox_CheckStateChanged;



            // The sub collection is kept only when parsing yields at least one property, so an
            // empty true-object behaves as if there were none.
            if (value.GetTrueObject() != null)
            {
                PropertiesCollection trueChoice = new PropertiesCollection(this.SOFTWAREVERSION, "", "", editable);
                trueChoice.ValueChanged += parent.subCollectionChanged;
                PropertiesCollection.parse(value.GetTrueObject(), trueChoice);
                if (trueChoice.Count() > 0)
                {
                    this.choiceProperties.Add(true, trueChoice);
                }
            }

        }

        public override IProperty getProperty()
        {
            return prop;
        }

        #region callbacks
        void prop_ValueChangedInternal(object sender, ValueChangedEventArgs e)
        {
            // Changing Checked raises CheckStateChanged when the state differs, and in the
            // editable branch that writes the same value back through setFromUI.
            checkBox.Checked = (bool)e.value;
        }



        void checkBox_CheckStateChanged(object sender, EventArgs e)
        {
            if (editable || this.SOFTWAREVERSION == SoftwareVersionType.API)
            {
                prop.setFromUI(checkBox.Checked);
                // Refreshes the panel only when the sub collection can appear or vanish with the
                // new value.
                if (prop.GetTrueObject() != null)
                {
                    updateParent();
                }
            }
            else
            {
                // Resetting Checked below raises this handler again, but then Checked equals
                // prop.get(), so the message is shown only once.
                if (checkBox.Checked != prop.get())
                {
                    Form x = getControlElement().FindForm();
                    checkBox.Checked = prop.get();
                    Telerik.WinControls.RadMessageBox.Show(x, "Schema is not editable!\nCreate a new schema instead.", "Permission Denied", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Info);
                }
            }
        }



        #endregion

        #region interface functions

        public PropertiesCollection getChoice()
        {
            // Example: while the property is false this returns null, because true is the only key
            // ever stored.
            if (this.choiceProperties.ContainsKey(prop.get()))
            {
                return choiceProperties[prop.get()];
            }
            else
            {
                return null;
            }
        }

        public override string getName()
        {
            return prop.getName();
        }

        public override object get()
        {
            return prop.get();
        }

        public override bool visible(SoftwareVersionType softwareVersion)
        {
            return prop.isVisible(softwareVersion);
        }

        public override Control getControlElement()
        {
            return checkBox;
        }

        public override void Dispose()
        {
            // Guarded by the box reference, so a second Dispose call does nothing.
            if (this.checkBox != null)
            {
                this.checkBox.Dispose();
                this.checkBox = null;
                this.prop.clearEventHandler();
                this.choiceProperties.Clear();
            }
        }
        #endregion
    }
}

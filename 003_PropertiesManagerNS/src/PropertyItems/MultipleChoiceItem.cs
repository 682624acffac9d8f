/*
 * Shows a choice, enum or string-choice property as a drop-down list and writes each selection
 * back to the property before the list changes. Every choice is also parsed into its own
 * PropertiesCollection, kept per choice value so callers can show the settings that belong to the
 * selected option. Changes inside those collections are forwarded to the parent collection. A
 * string-choice property can change its choices later; the list is then rebuilt on the control's
 * thread.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Telerik.WinControls;
using Telerik.WinControls.UI;
using EnvironmentVariables;
using System.Linq;
using Telerik.WinControls.UI.Data;

namespace PropertiesManagerNS.PropertyItems
{
    class MultipleChoiceItem : AbstractPropertyItem, ISubCollectionAble
    {
        private RadDropDownList comboBox = new RadDropDownList();
        private AProperty<object> prop;
        /// <summary>
        /// Every choice value is a key; the value is null when parsing that choice yielded no
        /// properties.
        /// </summary>
        private Dictionary<object, PropertiesCollection> choiceProperties = new System.Collections.Generic.Dictionary<object, PropertiesCollection>();
        private PropertiesCollection parent;
        private bool _showSubCollections;

        public MultipleChoiceItem(ref ChoiceProperty selected, PropertiesCollection parent, SoftwareVersionType softwareVersion, bool editable, bool showSubCollections, IComparable sortingKey)
            : base(selected.getDescription(), softwareVersion, editable, sortingKey)
        {
            this.parent = parent;
            // Only this constructor clears the drop-down's minimum size.
            comboBox.MinimumSize = new System.Drawing.Size(0, 0);
            _showSubCollections = showSubCollections;
            initChoices(selected, selected.getChoices()); 
        }


        public MultipleChoiceItem(ref EnumProperty selected, PropertiesCollection parent, SoftwareVersionType softwareVersion, bool editable, IComparable sortingKey)
            : base(selected.getDescription(), softwareVersion, editable, sortingKey)
        {
            this.parent = parent;
            _showSubCollections = false;
            initChoices(selected, selected.getChoices());
        }

        public MultipleChoiceItem(ref StringChoiceProperty selected, PropertiesCollection parent, SoftwareVersionType softwareVersion, bool editable, IComparable sortingKey)
            : base(selected.getDescription(), softwareVersion, editable, sortingKey)
        {
            this.parent = parent;
            // Removing before adding keeps at most one subscription of this item's handler on the
            // property.
            selected.choicesChanged -= selected_choicesChanged;
            selected.choicesChanged += selected_choicesChanged;
            _showSubCollections = false;
            initChoices(selected, selected.getChoices());
        }

        public override IProperty getProperty()
        {
            return prop;
        }

        public override String getName()
        {
            return prop.getName();
        }

        private void selected_choicesChanged(object sender, EventArgs e)
        {
            // A call from another thread is re-run on the control's thread through Invoke, which
            // waits for it to finish.
            if (comboBox.InvokeRequired) comboBox.Invoke(new Action<Object, EventArgs>(selected_choicesChanged), new object[] { sender, e });
            else
            {
                if (sender is StringChoiceProperty)
                {
                    // The list is emptied first because initChoices only appends items.
                    comboBox.Items.Clear();
                    List<object> items = (((StringChoiceProperty)sender).getChoices());
                    initChoices((StringChoiceProperty)sender, items);
                }
            }
        }

        private void initChoices(AProperty<object> selected, List<object> propChoices)
        {
            if (selected != null) {
                choiceProperties.Clear();
                // The handler is detached while the list is filled and the current value selected,
                // so that selection neither writes back to the property nor shows a permission
                // message; it is attached again at the end.
                comboBox.SelectedIndexChanging -= comboBox_SelectedIndexChanging;

                foreach (object item in propChoices)
                {
                    String displayName = selected.getDisplayName(item);
                    comboBox.Items.Add(new RadListDataItem(displayName, item));
                    // Each choice gets a fresh collection without name, forwarding its changes to
                    // the parent's subCollectionChanged.
                    PropertiesCollection choiceProp = new PropertiesCollection(this.SOFTWAREVERSION,"","",editable);
                    choiceProp.ValueChanged += parent.subCollectionChanged;
                    PropertiesCollection.parse(item, choiceProp);
                    if (choiceProp.Count() > 0)
                    {
                        choiceProperties[item] = choiceProp;
                    }
                    else
                    {
                        choiceProperties[item] = null;
                    }
                }
                if (selected != null)
                {
                    // The list starts on the property's current value; prop is only assigned after
                    // this.
                    comboBox.SelectedValue = selected.get();
                    prop = selected;
                }
                comboBox.DropDownStyle = RadDropDownStyle.DropDownList;
                comboBox.SelectedIndexChanging += comboBox_SelectedIndexChanging;
            }
        }

        /// <summary>
        /// Runs before the selection changes; e.Position is the index about to be selected.
        /// </summary>
        private void comboBox_SelectedIndexChanging(object sender, PositionChangingCancelEventArgs e)
        {
            if (editable || SOFTWAREVERSION == SoftwareVersionType.Test)
            {
                prop.setFromUI(comboBox.Items[e.Position].Value);

                updateParent();
            }
            else
            {
                // A read-only item may still reselect the current value; any other choice is
                // refused and cancelled.
                bool okValue = object.Equals(comboBox.Items[e.Position].Value, prop.get());
                if (!okValue)
                {
                    RadMessageBox.Show(getControlElement().FindForm(), "Schema is not editable!\n" + "Create a new schema instead.", "Permission Denied", MessageBoxButtons.OK, RadMessageIcon.Info);
                    e.Cancel = true;
                }
            }
        }

        public override bool visible(SoftwareVersionType softwareVersion)
        {
            return prop.isVisible(softwareVersion);
        }

        public override bool enabled(SoftwareVersionType softwareVersion)
        {
            return prop.isVisible(softwareVersion);
        }

        /// <summary>
        /// Returns the collection for the current value. A null current value makes the dictionary
        /// lookup throw, which is caught, so the result is null as for an unknown value or one with
        /// no properties.
        /// </summary>
        public PropertiesCollection getChoice()
        {
            PropertiesCollection prop = null;
            try
            {
                if (choiceProperties.TryGetValue(this.prop.get(), out prop))
                {
                    return prop;
                }
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// Returns null both for values that are not choices and for choices without properties.
        /// </summary>
        public PropertiesCollection getChoice(Object choice)
        {
            if (choiceProperties.ContainsKey(choice))
            {
                return choiceProperties[choice];
            }
            return null;
        }

        public override Control getControlElement()
        {
            return comboBox;
        }

        public override object get()
        {
            return prop.get();
        }


        /// <summary>
        /// Counts every choice, including those whose collection is null.
        /// </summary>
        public int countCoices()
        {
            return choiceProperties.Count;
        }

        public override void Dispose()
        {
            // After the first call comboBox is null, so further calls do nothing.
            if (comboBox != null)
            {
                comboBox.Dispose();
                this.comboBox = null;
                this.parent = null;
                this.choiceProperties.Clear();
                prop.clearEventHandler();
            }
        }

        /// <summary>
        /// Shows the display name of the current value rather than the type name.
        /// </summary>
        public override string ToString()
        {
            if (prop != null)
            {
                return prop.getDisplayName(prop.get());
            }
            return base.ToString();
        }
    }
}

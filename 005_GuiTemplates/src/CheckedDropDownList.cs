/*
 * Turns a Telerik drop-down list into a checklist in which each row shows a check box and a label
 * and is backed by a CheckableListItem. The list uses CustomVisualItem as the visual element for
 * each row. When an item is bound, the list copies Name and Available from the bound object into
 * the CustomListDataItem. Check state travels both ways: ticking a box writes Available on the
 * CheckableListItem, whose PropertyChanged event makes CustomListDataItem set the box again. The
 * change-only guards in CheckableListItem's setters end that echo after one round.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using Telerik.WinControls.UI;
using Telerik.WinControls.Data;
using Telerik.WinControls.Layouts;
using Telerik.WinControls.Primitives;

namespace GuiTemplates
{
    public class CheckBoxDropDownList : RadDropDownList
    {
        public CheckBoxDropDownList()
        {
            // Binding requires every data item to be a CustomListDataItem and every bound object
            // to be a CheckableListItem; otherwise the casts in myItemDataBound throw
            // InvalidCastException.
            ItemDataBound += new ListItemDataBoundEventHandler(myItemDataBound);
            // Without this handler the rows would be plain RadListVisualItem elements with no
            // check box.
            CreatingVisualListItem += new CreatingVisualListItemEventHandler(CheckBoxDropDownMenu_CreatingVisualListItem);
            DropDownSizingMode = SizingMode.UpDownAndRightBottom;
            ShowDropDown();
            this.FixMultipleMonitorsIssue();
        }

        private void CheckBoxDropDownMenu_CreatingVisualListItem(object sender, CreatingVisualListItemEventArgs args)
        {
            args.VisualItem = new CustomVisualItem();
        }

        void myItemDataBound(object sender, ListItemDataBoundEventArgs args)
        {
            // The Name and Available setters write through to the item's Value, so this copy keeps
            // the Value object in step with the bound object.
            CustomListDataItem dataItem = (CustomListDataItem)args.NewItem;
            CheckableListItem checkableItem = (CheckableListItem)dataItem.DataBoundItem;
            dataItem.Name = checkableItem.Name;
            dataItem.Available = checkableItem.Available;
        }       
    }

    public class CustomVisualItem : RadListVisualItem
    {
        /// <summary>
        /// Returning the base type lets theme styles written for ordinary list rows apply to this
        /// subclass.
        /// </summary>
        protected override Type ThemeEffectiveType
        {
            get
            {
                return typeof(RadListVisualItem);
            }
        }

        RadLabelElement label = new RadLabelElement();

        /// <summary>
        /// Public so that CustomListDataItem can push check state into it directly.
        /// </summary>
        public RadCheckBoxElement checkBox = new RadCheckBoxElement();

        protected override void CreateChildElements()
        {
            base.CreateChildElements();

            // The handler reads Data when the toggle happens, so the box always writes back to
            // whichever item the element is showing at that moment.
            checkBox.ToggleStateChanged += ToggleStateChanged;

            label.StretchHorizontally = true;

            StackLayoutPanel panel = new StackLayoutPanel();
            panel.Orientation = Orientation.Horizontal;

            // Passing mouse input up to the row means a click on the label or the panel still
            // reaches the row.
            label.NotifyParentOnMouseInput = true;
            panel.NotifyParentOnMouseInput = true;

            panel.Children.Add(checkBox);
            panel.Children.Add(label);

            this.Children.Add(panel);

        }

        /// <summary>
        /// Refreshes the box and the label only when they differ from the item. For example, an
        /// element that showed an unchecked "A" and now shows a checked "B" gets Checked true and
        /// the text "B".
        /// </summary>
        protected override void PropertySynchronized(RadProperty property)
        {
            CustomListDataItem item = (CustomListDataItem)this.Data;

            if (this.checkBox.Checked != item.Available)
            {
                bool available = item.Available;

                // Setting Checked raises ToggleStateChanged, which writes the same value back; the
                // unchanged-value guard in CheckableListItem stops the chain there.
                this.checkBox.Checked = available;

                string text = item.Name;
                this.label.Text = text;
            }
            if (!this.label.Text.Equals(item.Name))
            {
                string text = item.Name;

                bool available = item.Available;

                this.label.Text = text;
            }
            // Clearing Text keeps the base element from drawing the item text beside the custom
            // label.
            this.Text = "";
        }

        private void ToggleStateChanged(object sender, StateChangedEventArgs args)
        {           
            ((CheckableListItem)this.Data.Value).Available = this.checkBox.Checked;
        }
    }

    public class CustomListDataItem : RadListDataItem
    {
        /// <summary>
        /// Overwrites value.Available with isChecked, so an item created without that flag starts
        /// unchecked whatever its earlier state.
        /// </summary>
        public CustomListDataItem(string text, CheckableListItem value, bool isChecked = false)
            : base(text, value)
        {
            this.Name = value.Name;
            value.Available = isChecked;
            this.Available = value.Available;
            value.PropertyChanged += new PropertyChangedEventHandler(value_PropertyChanged);
        }

        void value_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("Available") && this.Value is CheckableListItem)
            {
                this.Available = ((CheckableListItem)this.Value).Available;
                // The visual item can be null or an element of another type, so the box is updated
                // only for a CustomVisualItem.
                if (this.VisualItem != null && this.VisualItem is CustomVisualItem)
                {
                    ((CustomVisualItem)this.VisualItem).checkBox.Checked = this.Available;
                }
            }
        }

        public bool Available
        {
            get
            {
                return ((CheckableListItem)this.Value).Available;
            }
            set
            {
                // Skipping equal values avoids raising PropertyChanged on the CheckableListItem
                // when nothing changed.
                if (value != ((CheckableListItem)this.Value).Available)
                {
                    ((CheckableListItem)this.Value).Available = value;
                }
            }
        }

        public string Name
        {
            get
            {
                return ((CheckableListItem)this.Value).Name;
            }
            set
            {
                ((CheckableListItem)this.Value).Name = value;
            }
        }

        /// <summary>
        /// Every bound object that raises change notifications gets item_PropertyChanged attached,
        /// so later edits to its Name or Available reach this item's Value.
        /// </summary>
        protected override void SetDataBoundItem(bool dataBinding, object value)
        {
            base.SetDataBoundItem(dataBinding, value);
            if (value is INotifyPropertyChanged)
            {
                (value as INotifyPropertyChanged).PropertyChanged += new PropertyChangedEventHandler(item_PropertyChanged);
            }
        }

        private void item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Available")
            {
                // Copies the bound object's current value into Value. When both are the same
                // object, the setter's equality check makes this a no-op.
                this.Available = (this.DataBoundItem as CheckableListItem).Available;
            }
            if (e.PropertyName == "Name")
            {
                this.Name = (this.DataBoundItem as CheckableListItem).Name;
            }
        }

    }

    /// <summary>
    /// A plain model for one row. Notifications fire only when Name or Available really changes,
    /// which lets the check box and the data item update each other without looping.
    /// </summary>
    public class CheckableListItem : INotifyPropertyChanged
    {
        private string name;
        private bool available;
        public string Name
        {
            get { return name; }
            set
            {
                if (name == value)
                    return;

                name = value;

                this.OnNotifyPropertyChanged("Name");
            }
        }

        public virtual bool Available
        {
            get { return available; }
            set
            {
                if (available == value)
                    return;

                available = value;

                this.OnNotifyPropertyChanged("Available");
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;

        private void OnNotifyPropertyChanged(string property)
        {
            // With no subscribers the event is null, and nothing is raised.
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }
    }
}

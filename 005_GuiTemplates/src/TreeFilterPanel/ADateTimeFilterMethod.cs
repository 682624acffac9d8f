/*
 * Provides a date-range filter with two optional pickers: an inclusive lower bound and an upper
 * bound that covers the whole chosen end day. Subclasses supply the date to test through
 * getFilterBaseValue. getFilterInputForm builds the pickers once, and their changes mark the
 * filter available and raise FilterChanged. initFilter copies the picked dates into left and
 * right, so it must run after the pickers exist and before doesObjectPassFilter, which reads only
 * those copied bounds.
 */
using System;
using System.Windows.Forms;
using Telerik.WinControls.UI;

namespace GuiTemplates.TreeFilterPanel
{
    public abstract class ADateTimeFilterMethod : AFilterMethod
    {
        private RadDateTimePicker leftBorder;
        private RadDateTimePicker rightBorder;

        private RadPanel filterPanel;

        protected abstract DateTime? getFilterBaseValue(object o);

        /// <summary>
        /// Bounds as captured by initFilter; null means that side is open. After initFilter, right
        /// is exclusive.
        /// </summary>
        protected DateTime? left;
        protected DateTime? right;

        
        public ADateTimeFilterMethod(FilterWeight weight = FilterWeight.LIGHT) : base(weight)
        { }
        
        public override bool doesObjectPassFilter(object o)
        {
            // With no bound set every object passes, even one with no date.
            if (left == null && right == null)
            {
                return true;
            }
            else
            {
                DateTime? val = getFilterBaseValue(o);
                // An object without a date fails whenever any bound is set. Example: with left 1
                // Mar and right 11 Mar 00:00, a value of 10 Mar 23:59 passes and 11 Mar 00:00
                // fails.
                if (val != null)
                {
                    if (left != null && right != null)
                    {
                        return left <= val && val < right;
                    }
                    else if (left != null)
                    {
                        return left <= val;
                    }
                    else if (right != null)
                    {
                        return val < right;
                    }
                }
            }
            return false;
        }

        

        public override void clear()
        {
            if (leftBorder != null)
            {
                leftBorder.NullableValue = null;
            }
            if (rightBorder != null)
            {
                rightBorder.NullableValue = null;
            }

        }

        public override void initFilter()
        {
            // Reads the pickers directly, so getFilterInputForm must have built them first.
            left = leftBorder.NullableValue;
            right = rightBorder.NullableValue;
            if(right != null)
            {
                // Moves the upper bound to the midnight after the chosen end date, so that the
                // whole end date is included: a pick of 10 Mar becomes 11 Mar 00:00, which is left
                // out.
                right = right.Value.Date.AddDays(1);
            }
        }

        public override RadPanel getFilterInputForm()
        {
            // The panel and its pickers are built once and reused on every later call.
            if (filterPanel == null)
            {
                RadPanel ret = new RadPanel();
                Label lbl = new Label();


                leftBorder = new RadDateTimePicker();
                rightBorder = new RadDateTimePicker();

                leftBorder.NullableValue = null;
                rightBorder.NullableValue = null;

                leftBorder.NullText = "Select Date";
                rightBorder.NullText = "Select Date";

                leftBorder.Format = DateTimePickerFormat.Short;
                rightBorder.Format = DateTimePickerFormat.Short;

                lbl.AutoSize = false;
                lbl.Text = "≤  Value  ≤";
                lbl.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;


                leftBorder.Dock = DockStyle.Left;
                lbl.Dock = DockStyle.Fill;
                rightBorder.Dock = DockStyle.Right;

                leftBorder.TabIndex = 0;
                rightBorder.TabIndex = 1;

                leftBorder.ValueChanged += new EventHandler(valueChanged);
                rightBorder.ValueChanged += new EventHandler(valueChanged);


                // The label is added before the docked pickers so that docking lays it out last
                // and it fills the space between them.
                ret.Controls.Add(lbl);
                ret.Controls.Add(rightBorder);
                ret.Controls.Add(leftBorder);

                leftBorder.Width = 90;
                rightBorder.Width = 90;

                ret.PanelElement.PanelBorder.Width = 0;
                ret.Padding = new Padding(1);

                ret.Height = 25;
                filterPanel = ret;
            }
            return filterPanel;

        }
        
        void valueChanged(object sender, EventArgs e)
        {
            this.Available = this.checkAvailablity();
            OnFilterChanged(new FilterChangedEventArgs());
        }

        protected virtual string ValueName()
        {
            return this.getName();
        }

        protected bool checkAvailablity()
        {
            // True when at least one picker holds a date; both empty gives false, which marks the
            // filter as not in use.
            return this.rightBorder.NullableValue == null ? this.leftBorder.NullableValue == null ? false : true : true;
        }
    }

}

using System;
using System.Drawing;
using System.Windows.Forms;
using Telerik.WinControls.UI;

namespace GuiTemplates.GenericTreeFiltering.Filtering.AbstractFilter
{
    /// <summary>
    /// Inclusive date range filter; either end may be left empty to leave that side open.
    /// </summary>
    public abstract class ADateTimeFilter : AbstractFilterMethod
    {
        private RadDateTimePicker leftBorder;
        private RadDateTimePicker rightBorder;

        private RadPanel filterPanel;

        protected DateTime? left = null;
        protected DateTime? right = null;

        public ADateTimeFilter() : base() { }

        /// <summary>
        /// Gets the value associated with partucular RadTreeNode and the generic object associated with it.
        /// The combination of both usually describes a unique DataSet object. Because, remember, the GPO child Nodes are 
        /// dynamic objects and don't exist as a true DataSet.
        /// </summary>
        /// <param name="node">a node associated with the rta data set, but may also be a dynamic gponode</param>
        /// <param name="value">the generic object associated with that node</param>
        /// <returns>the value</returns>
        protected abstract DateTime? getFilterBaseValue(RadTreeNode node, object value);

        /// <summary>
        /// A node whose date is null is rejected once any end is set.
        /// </summary>
        public override bool doFilter(RadTreeNode node, object o)
        {
            if (left == null && right == null)
                return true;

            DateTime? value = getFilterBaseValue(node, o);

            if (value != null)
            {
                if (left != null && right != null)
                {
                    return left.Value <= value && value < right.Value;
                }
                else if (left != null)
                {
                    return left.Value <= value;
                }
                else if (right != null)
                {
                    return value < right.Value;
                }

            }

            return false;
        }

        /// <summary>
        /// Clears the filter properties after this filter has been used before
        /// </summary>
        public override void clear()
        {
            if (leftBorder != null)
                leftBorder.NullableValue = null;
            if (rightBorder != null)
                rightBorder.NullableValue = null;
        }

        public override void initFilter()
        {

            // getFilterInputForm must have run first, because the pickers are created there.
            left = leftBorder.NullableValue;
            right = rightBorder.NullableValue;
            // The upper date is moved to the next day at midnight and left out, so for example an
            // end date of 5 March includes values up to, not including, 6 March at 00:00:00.
            if (right != null)
                right = right.Value.Date.AddDays(1);

        }

        public override RadPanel getFilterInputForm()
        {
            if (filterPanel == null)
            {
                RadPanel p = new RadPanel();

                Label opLabel = new Label();

                this.leftBorder = new RadDateTimePicker();
                this.rightBorder = new RadDateTimePicker();

                leftBorder.NullableValue = null;
                rightBorder.NullableValue = null;

                leftBorder.NullText = "Select Date";
                rightBorder.NullText = "Select Date";

                leftBorder.Format = DateTimePickerFormat.Short;
                rightBorder.Format = DateTimePickerFormat.Short;

                opLabel.AutoSize = false;
                opLabel.Text = "≤  Value  ≤";
                opLabel.TextAlign = ContentAlignment.MiddleCenter;

                leftBorder.Dock = DockStyle.Left;
                opLabel.Dock = DockStyle.Fill;
                rightBorder.Dock = DockStyle.Right;

                leftBorder.TabIndex = 0;
                rightBorder.TabIndex = 1;

                leftBorder.ValueChanged += this.valueChanged;
                rightBorder.ValueChanged += this.valueChanged;


                // Fill is added first and the docked pickers last, so the pickers are laid out
                // first and the label takes the space left between them.
                p.Controls.Add(opLabel);
                p.Controls.Add(rightBorder);
                p.Controls.Add(leftBorder);

                leftBorder.Width = 90;
                rightBorder.Width = 90;

                p.PanelElement.PanelBorder.Width = 0;
                p.Padding = new Padding(1);
                p.Height = 25;

                filterPanel = p;
            }

            return filterPanel;
        }

        virtual protected String ValueName()
        {
            return getName();
        }

        private void valueChanged(Object sender, EventArgs e)
        { 
            ReaplyFilter();
        }

        protected override bool checkAvailablity()
        {
            return (rightBorder.NullableValue != null) || (leftBorder.NullableValue != null);
        }
    }
}

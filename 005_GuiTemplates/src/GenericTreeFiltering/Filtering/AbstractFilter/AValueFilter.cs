using System;
using System.Drawing;
using System.Windows.Forms;
using Telerik.WinControls.UI;
using EnvironmentVariables;

namespace GuiTemplates.GenericTreeFiltering.Filtering.AbstractFilter
{
    /// <summary>
    /// Inclusive numeric range filter on doubles; either end may be left empty.
    /// </summary>
    public abstract class AValueFilter : AbstractFilterMethod
    {
        private TextBox leftBorder;
        private TextBox rightBorder;

        private RadPanel filterPanel;

        protected double? left = null;
        protected double? right = null;

        public AValueFilter() : base() { }

        /// <summary>
        /// Gets the value associated with partucular RadTreeNode and the generic object associated with it.
        /// The combination of both usually describes a unique DataSet object. Because, remember, the GPO child Nodes are 
        /// dynamic objects and don't exist as a true DataSet.
        /// </summary>
        /// <param name="node">a node associated with the rta data set, but may also be a dynamic gponode</param>
        /// <param name="value">the generic object associated with that node</param>
        /// <returns>the value</returns>
        protected abstract double getFilterBaseValue(RadTreeNode node, object value);

        public override bool doFilter(RadTreeNode node, object o)
        {
            if (left == null && right == null)
                return true;

            // A NaN value is rejected once any end is set, so subclasses can return NaN for "no
            // value".
            double value = getFilterBaseValue(node, o);

            if (!Double.IsNaN(value))
            {
                if (left != null && right != null)
                {
                    // Comparisons with a null double? are false, but the branches above rule that
                    // case out.
                    return left <= value && value <= right;
                }
                else if (left  != null)
                {
                    return left <= value;
                }
                else if (right != null)
                {
                    return value <= right;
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
                leftBorder.Text = "";
            if (rightBorder != null)
                rightBorder.Text = "";
        }

        public override void initFilter()
        {

            // Text that fails to parse leaves that end open, as if it were empty.
            try
            {
                this.left = Util.SafeParse(leftBorder.Text);
            }
            catch { left = null; }

            try
            {
                this.right = Util.SafeParse(rightBorder.Text);
            }
            catch { right = null; }

        }

        public override RadPanel getFilterInputForm()
        {
            if (filterPanel == null)
            {
                RadPanel p = new RadPanel();

                Label opLabel = new Label();

                this.leftBorder = new TextBox();
                this.rightBorder = new TextBox();

                opLabel.Text = "≤  Value  ≤";
                opLabel.TextAlign = ContentAlignment.MiddleCenter;
                opLabel.AutoSize = false;

                leftBorder.Dock = DockStyle.Left;
                opLabel.Dock = DockStyle.Fill;
                rightBorder.Dock = DockStyle.Right;

                leftBorder.TabIndex = 0;
                rightBorder.TabIndex = 1;

                leftBorder.TextChanged += this.filterBox_TextChanged;
                rightBorder.TextChanged += this.filterBox_TextChanged;


                p.Controls.Add(opLabel);
                p.Controls.Add(rightBorder);
                p.Controls.Add(leftBorder);

                leftBorder.Width = 60;
                rightBorder.Width = 60;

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

        protected override bool checkAvailablity()
        {
            // Whitespace counts as a value, which makes the filter Available even though parsing
            // may leave both ends open.
            return !String.IsNullOrEmpty(leftBorder.Text) || !String.IsNullOrEmpty(rightBorder.Text);
        }

        private void filterBox_TextChanged(object sender, EventArgs e)
        {
            ReaplyFilter();
        }
    }
}

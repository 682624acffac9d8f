/*
 * Provides a numeric range filter with two optional, inclusive bounds typed into text boxes, for
 * subclasses that supply the number to test through getFilterValue. getFilterInputForm builds the
 * boxes once. Typing marks the filter available when either box is non-empty and raises
 * FilterChanged. initFilter parses the box texts into left and right through Util.SafeParse, so it
 * needs the boxes built first. doesObjectPassFilter compares only those parsed bounds.
 */
using System;
using System.Windows.Forms;
using EnvironmentVariables;
using Telerik.WinControls.UI;

namespace GuiTemplates.TreeFilterPanel
{
    public abstract class AValueFilterMethod : AFilterMethod
    {
        private TextBox leftBorder;
        private TextBox rightBorder;
       
        private RadPanel filterPanel;

        /// <summary>
        /// null means that side of the range is open.
        /// </summary>
        protected double? left;
        protected double? right;

        public AValueFilterMethod(FilterWeight filterWeight = FilterWeight.LIGHT) : base(filterWeight)
        { }


        /// <summary>
        /// Fills the boxes from code, building the panel if needed; a null argument leaves that box
        /// as it is rather than clearing it.
        /// </summary>
        public void setFilter(double? min, double? max)
        {
            if (this.filterPanel == null)
            {
                this.getFilterInputForm();//initializes text fields
            }
            if (min.HasValue)
            {
                this.leftBorder.Text = min.Value.ToString();
            }
            if (max.HasValue)
            {
                this.rightBorder.Text = max.Value.ToString();
            }
        }

        public override bool doesObjectPassFilter(object o)
        {
            // With no bound set every object passes, including one whose value is NaN.
            if (left == null && right == null)
            {
                return true;
            }
            else {
                
                double val = getFilterValue(o);
                // NaN fails whenever a bound is set. Example: with left 2 and right 5, the values
                // 2 and 5 pass and 5.1 fails.
                if (!double.IsNaN(val))
                {
                    if (left != null && right != null)
                    {
                        return left <= val && val <= right;
                    }
                    else if (left != null)
                    {
                        return left <= val;
                    }
                    else if (right != null)
                    {
                        return val <= right;
                    }
                }
            }
            return false;
        }

        protected abstract double getFilterValue(object o);

        public override void clear()
        {
            if(leftBorder != null)
            {
                leftBorder.Text = "";
            }
            if(rightBorder != null)
            {
                rightBorder.Text = "";
            }

        }

        public override void initFilter()
        {
            // Any exception from parsing leaves that bound null, so an unparsable box acts as an
            // open side rather than stopping the filter run.
            try { 
                left = Util.SafeParse(leftBorder.Text);
            }
            catch (Exception)
            {
                left = null;
            }
            try
            {
                right = Util.SafeParse(rightBorder.Text);
            }
            catch (Exception)
            {
                right = null;
            }
        }

        public override RadPanel getFilterInputForm()
        {
            if (filterPanel == null)
            {
                RadPanel ret = new RadPanel();
                Label lbl = new Label();
                

                leftBorder = new TextBox();
                rightBorder = new TextBox();

                lbl.Text = "≤  Value  ≤";
                lbl.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
                lbl.AutoSize = false;


                leftBorder.Dock = DockStyle.Left;
                lbl.Dock = DockStyle.Fill;
                rightBorder.Dock = DockStyle.Right;

                leftBorder.TabIndex = 0;
                rightBorder.TabIndex = 1;

                leftBorder.TextChanged += new EventHandler(filterBox_TextChanged);
                rightBorder.TextChanged += new EventHandler(filterBox_TextChanged);


                // The label is added before the docked boxes so that docking lays it out last and
                // it fills the space between them.
                ret.Controls.Add(lbl);
                ret.Controls.Add(rightBorder);
                ret.Controls.Add(leftBorder);
                leftBorder.Width = 60;
                rightBorder.Width = 60;
                ret.PanelElement.PanelBorder.Width = 0;
                ret.Padding = new Padding(1);
                ret.Height = 25;
               
                filterPanel = ret;
            }
            return filterPanel;

        }
        protected virtual string ValueName()
        {
            return this.getName();
        }
        void filterBox_TextChanged(object sender, EventArgs e)
        {
            // Only emptiness is checked here; text that does not parse still marks the filter
            // selected and is handled in initFilter.
            this.Available = !String.IsNullOrEmpty(this.leftBorder.Text) || !String.IsNullOrEmpty(this.rightBorder.Text);
            OnFilterChanged(new FilterChangedEventArgs());
        }
    }

}

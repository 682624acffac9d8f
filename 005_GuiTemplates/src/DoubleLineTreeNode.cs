/*
 * Tree node carrying an optional second line of text and its colour. Setting Line2 gives the node
 * an item height of 35 when the text is non-empty and -1 otherwise, and MainColor is the node's
 * ForeColor.
 */
using System;

namespace GuiTemplates
{
    public class DoubleLineTreeNode : Telerik.WinControls.UI.RadTreeNode
    {
        private String line2;

        private int currentItemHeight = -1;

        private System.Drawing.Color minorColor = System.Drawing.Color.Gray;


        public DoubleLineTreeNode(String line1, String line2 = null)
            :base(line1)
        {
            this.Line2 = line2;
            this.MainColor = System.Drawing.Color.Black;
        }

        public System.Drawing.Color MainColor
        {
            get { return this.ForeColor; }
            set { this.ForeColor = value; }
        }


        public System.Drawing.Color MinorColor
        {
            get { return this.minorColor; }
            set { this.minorColor = value; }
        }

        /// <summary>
        /// Writes ItemHeight only when the value changes; e.g. the constructor with line2 null sets
        /// -1, equal to the initial -1, so ItemHeight is left untouched.
        /// </summary>
        public int DynamicItemHeight
        {
            get
            {
                return currentItemHeight;
            }
            set
            {
                if (!value.Equals(currentItemHeight))
                {
                    currentItemHeight = value;
                    this.ItemHeight = value;
                }
            }
        }


        /// <summary>
        /// Does not go through Line2, so DynamicItemHeight stays at -1 and ItemHeight is not set.
        /// </summary>
        public DoubleLineTreeNode()
        {
            this.MainColor = System.Drawing.Color.Black;
        }

        public string Line2
        {
            get 
            { 
                return line2;  
            }
            set
            {
                this.line2 = value;
                if (String.IsNullOrEmpty(line2))
                {
                    DynamicItemHeight = -1;
                }
                else
                {
                    DynamicItemHeight = 35;
                }
            }
        }

    }
}

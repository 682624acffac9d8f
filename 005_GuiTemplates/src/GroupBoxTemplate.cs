/*
 * Builds a group box from a RadPanel, with a RadLabel title placed over its top edge. A top
 * padding of at least 26 pixels keeps child content below the title. The simple flag chooses
 * between a flat title at (3, 3) and a bordered four-color gradient tab at (10, -1).
 * setTitleLocation runs again after each padding or image change. Setting HeaderImage resizes the
 * top padding to fit the image, and a ControlAdded handler puts the title back when it has been
 * removed from Controls.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Telerik.WinControls;
using Telerik.WinControls.Layouts;
using Telerik.WinControls.UI;

using Padding = System.Windows.Forms.Padding;

namespace GuiTemplates
{
    public class GroupBoxTemplate : RadPanel
    {
        private RadLabel titleLabel;
        /// <summary>
        /// Fixed at construction; setTitleLocation reads it to choose the title position.
        /// </summary>
        private bool simple;

        /// <summary>
        /// The default is the simple style.
        /// </summary>
        public GroupBoxTemplate():this(true)
        {

        }

        public GroupBoxTemplate(bool simple)
        {
            titleLabel = new RadLabel();
            this.simple = simple;
            if (simple)
            {
                titleLabel.LabelElement.Padding = new Padding(-1, 0, -1, -1);
                // Children[2] is the label's image-and-text layout panel, as the casts elsewhere
                // in this class show; this code depends on that child order.
                titleLabel.LabelElement.Children[2].Margin = new Padding(3, 2, 12, 2);
            }
            else
            {
                titleLabel.LabelElement.LabelFill.BackColor = Color.FromArgb(255, 247, 250, 254);
                titleLabel.LabelElement.LabelFill.BackColor2 = Color.FromArgb(255, 239, 246, 253);
                titleLabel.LabelElement.LabelFill.BackColor3 = Color.FromArgb(255, 221, 232, 246);
                titleLabel.LabelElement.LabelFill.BackColor4 = Color.FromArgb(255, 221, 223, 247);
                // Setting four colors makes BackColor through BackColor4 all part of the gradient.
                titleLabel.LabelElement.LabelFill.NumberOfColors = 4;
                titleLabel.LabelElement.Children[2].Margin = new Padding(12, 2, 12, 2);
                titleLabel.LabelElement.LabelBorder.BoxStyle = BorderBoxStyle.FourBorders;
                ((ImageAndTextLayoutPanel)titleLabel.LabelElement.Children[2]).TextImageRelation = TextImageRelation.ImageBeforeText;
                titleLabel.LabelElement.BorderVisible = true;
                titleLabel.LabelElement.Padding = new Padding(-1, 0, -1, -1);
                // The BorderColor setter also colors the title's border sides, so titleLabel must
                // already exist here.
                this.BorderColor = TemplateColors.BORDER_DARK;

                //Workarounds since copying the black template's attributes directly doesnt work
                titleLabel.LabelElement.LabelFill.GradientAngle = 90.0f;
                // With a 90-degree angle the linear gradient runs vertically, and the two
                // percentages set where the middle color stops fall.
                titleLabel.LabelElement.LabelFill.GradientPercentage = 0.5f;
                titleLabel.LabelElement.LabelFill.GradientPercentage2 = 0.666f;
                titleLabel.LabelElement.LabelFill.GradientStyle = GradientStyles.Linear;
            }
            titleLabel.ImageAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            titleLabel.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            titleLabel.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.setTitleLocation();
            // Sets base.Padding directly, bypassing the new Padding property; 26 pixels at the top
            // leave room for the title.
            base.Padding = new Padding(1, 26, 1, 1);
            this.BackColor = System.Drawing.Color.White;
            // The title is added before ControlAdded is hooked, so adding it does not run the
            // handler.
            this.Controls.Add(this.titleLabel);
            this.ControlAdded += GroupBoxTemplate_ControlAdded;
        }

        /// <summary>
        /// Chains to the style constructor first, then sets the text.
        /// </summary>
        public GroupBoxTemplate(string title, bool simple = true) : this(simple)
        {
            titleLabel.Text = title;
        }

        public Color BorderColor
        {
            get
            {
                // Reads only the panel border color, although the setter also colors the title's
                // four border sides.
                return this.PanelElement.PanelBorder.BackColor;
            }
            set
            {
                this.PanelElement.PanelBorder.BackColor = value;
                this.PanelElement.PanelBorder.ForeColor = value;
                titleLabel.LabelElement.LabelBorder.TopColor = value;
                titleLabel.LabelElement.LabelBorder.LeftColor = value;
                titleLabel.LabelElement.LabelBorder.RightColor = value;
                titleLabel.LabelElement.LabelBorder.BottomColor = value;
            }
        }

        private void setTitleLocation()
        {
            if (simple)
            {
                this.titleLabel.Location = new System.Drawing.Point(3, 3);
            }
            else
            {
                // A y of -1 moves the styled tab one pixel above the panel's top edge.
                this.titleLabel.Location = new System.Drawing.Point(10, -1);
            }
        }

        public RadLabel TitelElement
        {
            get
            {
                return titleLabel;
            }
        }

        /// <summary>
        /// This property hides RadPanel.Padding with new, so the clamp applies only through a
        /// reference of this type; through a base reference the top can go below 26.
        /// </summary>
        public new Padding Padding
        {
            get
            {
                return base.Padding;
            }
            set
            {
                // Top is clamped to at least 26: a Top of 10 becomes 26, and a Top of 40 stays 40.
                int paddingTop = Math.Max(26, value.Top);
                base.Padding = new Padding(value.Left, paddingTop, value.Right, value.Bottom);
                setTitleLocation();
            }
        }

        private void GroupBoxTemplate_ControlAdded(object sender, ControlEventArgs e)
        {
            // A count of 1 with a non-title control means the title is missing, for example after
            // Controls.Clear() followed by adding one control. Adding a second control to an
            // intact box gives a count of 2 and does nothing.
            if (Controls.Count == 1 && e.Control != this.titleLabel)
            {
                Controls.Add(this.titleLabel);
                setTitleLocation();
                this.Invalidate();
                this.Refresh();
            }
        }

        public string Title
        {
            get 
            {
                return this.titleLabel.Text;
            }
            set 
            { 
                this.titleLabel.Text = value; 
            }
        }

        /// <summary>
        /// Sets only the title border's ForeColor; BorderColor sets the side colors instead.
        /// </summary>
        public void setTitleTableColor(Color c)
        {
            this.titleLabel.LabelElement.LabelBorder.ForeColor = c;
        }

        public Image HeaderImage
        {
            get
            {
                return this.titleLabel.Image;
            }
            set
            {
                if (value != null)
                {                 
                    // The top padding follows the image: a 32-pixel image gives 37. This path
                    // skips the 26-pixel minimum and resets left, right and bottom to 1.
                    base.Padding = new Padding(1, value.Height + 5, 1, 1);
                    ImageAndTextLayoutPanel titleLayout = (ImageAndTextLayoutPanel)this.titleLabel.LabelElement.Children[2];
                    titleLayout.Margin = new Padding(5, 2, 12, 2);
                    titleLayout.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;

                }
                else
                {                  
                    // A null image restores the default top padding of 26 and the text margin of
                    // 12.
                    base.Padding = new Padding(1, 26, 1, 1);
                    this.titleLabel.LabelElement.Children[2].Margin = new Padding(12, 2, 12, 2);
                }
                setTitleLocation();
                this.titleLabel.Image = value;
                // Both the label and the panel are invalidated and refreshed so the new padding
                // and image appear at once.
                this.titleLabel.Invalidate();
                this.titleLabel.Refresh();
                this.Invalidate();
                this.Refresh();
            }
        }

    }
}

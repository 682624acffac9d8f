using System;
using System.Drawing;
using System.Windows.Forms;

namespace GuiTemplates
{
    /// <summary>
    /// Link label with fixed link colours, an optional hover tooltip driven by the parent, and an
    /// option to look like plain black text when disabled.
    /// </summary>
    public class LinkLabelTemplate : LinkLabel
    {
        /// <summary>
        /// One tooltip shared by every instance.
        /// </summary>
        private static TooltipTemplate toolTipBox = new TooltipTemplate(null);

        private string defaultText;

        private bool disabledLooksLikeLabel;
        public bool DisabledLooksLikeLabel
        {
            /// <summary>
            ///  forces the link appearance to disabled font color (black)
            /// </summary>
            get
            {
                return disabledLooksLikeLabel;
            }
            set
            {
                disabledLooksLikeLabel = value;
                if (disabledLooksLikeLabel)
                {
                    DisabledLinkColor = Color.Black;
                }
                else
                {
                    DisabledLinkColor = Color.Gray;
                }
            }
        }

        string tooltip;
        Control lastControl;

        /// <summary>
        /// This ToolTip uses the parents mouse move event for displaying the information
        /// The parent must have their mouse move event accessible
        /// Use SetToolTip otherwise
        /// </summary>
        public string ToolTip
        {
            // Hooks the parent's MouseMove, so the label must already have a parent; set before it
            // is added, nothing is hooked.
            set
            {
                tooltip = value;
                if (this.Parent != null)
                {
                    this.Parent.MouseMove -= LinkLabelTemplate_MouseMove;
                    if (value != null)
                    {
                        this.Parent.MouseMove += LinkLabelTemplate_MouseMove;
                    }
                }
            }
        }

        private void LinkLabelTemplate_MouseMove(object sender, MouseEventArgs e)
        {
            Control parent = (Control)sender;
            Control child = parent.GetChildAtPoint(e.Location);

            // Shows once on entering the label, centred on it; lastControl stops repeat shows
            // while the mouse stays inside.
            if (child != null && child == this && lastControl != child && !String.IsNullOrEmpty(tooltip))
            {
                toolTipBox.ShowAlways = true;
                toolTipBox.Show(tooltip, child, child.Width / 2, child.Height / 2);
            }
            else if (child == null && lastControl != null)
            {
                toolTipBox.Hide(this);
            }
            lastControl = child;
        }

        public LinkLabelTemplate() : base()
        {
            ActiveLinkColor = Color.FromArgb(194, 41, 42);
            AutoSize = true;
            Cursor = Cursors.Hand;
            LinkColor = Color.FromArgb(43, 152, 212);
            EnabledChanged += LinkLabelTemplate_EnabledChanged;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Needs a parent, since it paints the parent's background first. Mono still sends a
            // paint to a label just taken out of its parent; such a label is not shown.
            if (this.Parent == null) return;
            e.Graphics.Clear(this.Parent.BackColor);
            if (this.Enabled || !disabledLooksLikeLabel)
            {
                base.OnPaint(e);
                return;
            }
            // A disabled label in label mode is drawn as black text instead of the grey link.
            using (Brush brush = new SolidBrush(Color.Black))
            {
                e.Graphics.DrawString(this.Text, this.Font, brush, new PointF(0, 0));
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            // A click that closes the form disposes the label before Mono's LinkLabel ends its
            // mouse-up, which would then repaint the disposed label.
            if (!IsDisposed) base.OnMouseUp(e);
        }

        private void LinkLabelTemplate_EnabledChanged(object sender, EventArgs e)
        {
            if (DisabledLooksLikeLabel)
            {
                DisabledLinkColor = Color.Black;
            }
            // Enabled or plain-disabled links keep the underline; label mode drops it and turns
            // black.
            if (this.Enabled || !DisabledLooksLikeLabel)
            {
                this.Font = new Font(this.Font, FontStyle.Underline);
                if (this.Enabled)
                {
                    ActiveLinkColor = Color.FromArgb(194, 41, 42);
                    LinkColor = Color.FromArgb(43, 152, 212);
                }
            }
            else
            {
                this.Font = new Font(this.Font, FontStyle.Regular);
                this.ForeColor = Color.Black;
            }
        }

        /// <summary>
        /// Restores the text given at construction; with the parameterless constructor that is
        /// null.
        /// </summary>
        public void reset()
        {
            ActiveLinkColor = Color.FromArgb(194, 41, 42);
            LinkColor = Color.FromArgb(43, 152, 212);
            this.Text = defaultText;
        }

        public LinkLabelTemplate(string text) : this()
        {
            defaultText = text;
            this.Text = text;
        }
    }
}

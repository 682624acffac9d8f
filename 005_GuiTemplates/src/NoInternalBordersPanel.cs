/*
 * Shows a RadPanel with no visible border by nesting a borderless content panel inside a
 * borderless outer panel and pushing the inner one a few pixels past every edge, so its edge
 * pixels are clipped. The hiding properties Controls, BackColor, Padding, Margin and PanelElement
 * redirect to the inner panel, so callers' children and styling land there, while PanelBorder
 * still reaches the outer border.
 */
using System.Drawing;
using System.Windows.Forms;
using Telerik.WinControls.UI;
using Telerik.WinControls.Primitives;

namespace GuiTemplates
{
    public class NoInternalBordersPanel : RadPanel
    {
        private RadPanel contentPanel = new RadPanel();

        public NoInternalBordersPanel()
         : base()
        {
            contentPanel.Padding = new Padding(0);
            contentPanel.PanelElement.PanelBorder.Width = 0;
            setCutoffInPixel(1);

            // base.Controls is the outer panel's real collection; the hiding Controls property
            // would return the inner panel's own collection.
            base.Controls.Add(contentPanel);
            base.PanelElement.PanelBorder.Width = 0;

            contentPanel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.Dock = DockStyle.Fill;
        }

        public void setCutoffInPixel(int c)
        {
            contentPanel.Anchor = AnchorStyles.None;
            // Example: an outer size of 200 by 100 with c = 1 puts the inner panel at (-1, -1)
            // with a size of 202 by 102. Anchoring is off while the bounds are set and switched on
            // again afterwards, so the inner panel keeps this overhang when the outer one is
            // resized.
            contentPanel.Location = new Point(-c, -c);
            contentPanel.Size = new Size(this.Size.Width + c * 2, this.Size.Height + c * 2);
            contentPanel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        }

        new public System.Windows.Forms.Control.ControlCollection Controls
        {
            get
            {
                return contentPanel.Controls;
            }
        }

        new public RadPanel ContentPanel
        {
            get
            {
                return this.contentPanel;
            }
        }

        new public Color BackColor
        {
            get
            {
                return contentPanel.BackColor;
            }
            set
            {
                contentPanel.BackColor = value;
            }
        }

        new public Padding Padding
        {
            get
            {
                return contentPanel.Padding;
            }
            set
            {
                contentPanel.Padding = value;
            }
        }
        new public Padding Margin
        {
            get
            {
                return contentPanel.Margin;
            }
            set
            {
                contentPanel.Margin = value;
            }
        }

        new public BorderPrimitive PanelBorder
        {
            get
            {
                return base.PanelElement.PanelBorder;
            }
        }

        new public RadPanelElement PanelElement
        {
            get
            {
                return contentPanel.PanelElement;
            }
        }

    }
}

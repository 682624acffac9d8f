/*
 * A borderless RadButton that shows its image above its text and swaps between two icons as the
 * mouse enters and leaves. It also remembers its position index and the BGSMenuPanel it opens, and
 * can be given a flat background color.
 */
using System;
using System.Drawing;
using Telerik.WinControls;
using Telerik.WinControls.Primitives;
using Telerik.WinControls.UI;
using System.Windows.Forms;

namespace GuiTemplates.BGSGUIDesign
{
    public class MouseHoverButton : RadButton
    {
        /// <summary>
        /// index is fixed for the button's lifetime; BGSMainGuiPanel passes the button's position
        /// in its strip.
        /// </summary>
        public MouseHoverButton(String buttonText, Image defaultIcon, Image hoverIcon, int index)
            : base()
        {
            this.defaultIcon = defaultIcon;
            this.hoverIcon = hoverIcon;

            this.MouseEnter += new EventHandler(button_MouseEnter);
            this.MouseLeave += new EventHandler(button_MouseLeave);
            Image = defaultIcon;
            this.Text = buttonText;
            ButtonElement.ShowBorder = false;
            ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            ButtonElement.ShowBorder = false;
            TextImageRelation = TextImageRelation.ImageAboveText;
            this.Index = index;

        }

        private void button_MouseLeave(object sender, EventArgs e)
        {
            Image = defaultIcon;
        }
        private void button_MouseEnter(object sender, EventArgs e)
        {
            Image = hoverIcon;
        }

        /// <summary>
        /// Sets all four gradient colors of the first FillPrimitive child to one color, so the
        /// background is solid rather than a gradient; at least one FillPrimitive child must exist.
        /// </summary>
        public void setButtonColor(Color color)
        {
            ((FillPrimitive)this.ButtonElement.GetChildrenByType(typeof(FillPrimitive))[0]).BackColor = color;
            ((FillPrimitive)this.ButtonElement.GetChildrenByType(typeof(FillPrimitive))[0]).BackColor2 = color;            
            ((FillPrimitive)this.ButtonElement.GetChildrenByType(typeof(FillPrimitive))[0]).BackColor3 = color;
            ((FillPrimitive)this.ButtonElement.GetChildrenByType(typeof(FillPrimitive))[0]).BackColor4 = color;
        }

        private Image defaultIcon;
        private Image hoverIcon;
        private BGSMenuPanel connectedPanel;
        public readonly int Index;

        public BGSMenuPanel ConnectedPanel
        {
            get { return connectedPanel; }
            set { connectedPanel = value; }
        }
    }
}

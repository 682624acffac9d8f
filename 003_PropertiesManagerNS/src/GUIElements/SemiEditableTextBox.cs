/*
 * Text box panel whose contents are normalized by the owning property item. The text is gray while
 * unfocused and turns black with everything selected on focus. On Enter, or when focus is lost,
 * the text is replaced by parent.validate applied to it.
 */
using System;
using System.Windows.Forms;
using PropertiesManagerNS.PropertyItems;
using Telerik.WinControls.UI;

namespace PropertiesManagerNS.GUIElements
{
    internal class SemiEditableTextBox : RadPanel
    {

        RadTextBox box = new RadTextBox();

        AbstractTextBoxPropertyItem parent;

        public SemiEditableTextBox(AbstractTextBoxPropertyItem parent) : base()
        {
            InitializeComponent();
            this.parent = parent;

            box.ForeColor = System.Drawing.Color.Gray;

            box.KeyDown += SemiEditableTextBox_KeyDown;
            box.LostFocus += box_LostFocus;
            box.GotFocus += box_GotFocus;

            box.Dock = DockStyle.Fill;
            // The panel has a fixed height of 20, and the inner box fills it.
            Height = 20;

            Controls.Add(box);
        }

        private void box_TextChanging(object sender, Telerik.WinControls.TextChangingEventArgs e)
        {
            if (!parent.validate(e.NewValue).Equals(e.NewValue))
            {
                e.Cancel = true;
            }
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            this.ResumeLayout(false);
        }


        void box_LostFocus(object sender, EventArgs e)
        {
            box.ForeColor = System.Drawing.Color.Gray;
            // The handler is detached while Text is reassigned, so the assignment cannot re-enter
            // this handler.
            box.LostFocus -= box_LostFocus;
            this.box.Text = parent.validate(box.Text);
            box.LostFocus += box_LostFocus;
        }
    
        public void SemiEditableTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Any other key leaves the text as typed until focus is lost.
            if (e.KeyCode.Equals(Keys.Return))
            {
                box.ForeColor = System.Drawing.Color.Gray;
                this.box.Text = parent.validate(box.Text);
            }
        }

        /// <summary>
        /// Hides the panel's own Text; reads and writes go to the inner box instead.
        /// </summary>
        public new string Text { get { return box.Text; } set { box.Text = value; } }

        void box_GotFocus(object sender, EventArgs e)
        {
            box.ForeColor = System.Drawing.Color.Black;
            box.SelectAll();
        }
    }

}

/*
 * A login form that pairs a BasicLoginPromptPanel with an OK link. Pressing OK and releasing Enter
 * in the password box both lead to triggerClick. Subclasses change what OK does through the two
 * virtual hooks around the onLoginOkClicked event. UserName and Password read and write straight
 * through to the panel.
 */
using GuiTemplates;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace LoginUiTest.LoginUi
{
    public class BasicLoginPromptForm : Form
    {
        public BasicLoginPromptForm()
        {
            InitializeComponent();
            buttonOk.Click += buttonOk_Click;
            panelLoginInfo.OnEnterPressed += panelLoginInfo_OnEnterPressed;
        }

        private void panelLoginInfo_OnEnterPressed(object sender, EventArgs e)
        {
            // Only events from this form's own panel count as OK.
            if (sender == panelLoginInfo)
            {
                triggerClick(sender, e);
            } 
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            if (sender == buttonOk)
            {
                triggerClick(sender, e);
            }
        }

        /// <summary>
        /// True only while triggerClick runs its hooks and event.
        /// </summary>
        private bool okRunning;

        /// <summary>
        /// Order is: before hook, then onLoginOkClicked, then after hook. The default after hook
        /// closes the form, so subscribers read UserName/Password while it is still open. An OK
        /// that a hook lets through (e.g. by DoEvents) while the last one runs is ignored.
        /// </summary>
        private void triggerClick(object sender, EventArgs e)
        {
            if (okRunning)
            {
                return;
            }
            okRunning = true;
            doButtonOkActionBeforeEvent();
            if (onLoginOkClicked != null)
            {
                onLoginOkClicked(sender, e);
            }
            doButtonOkActionAfterEvent();
            okRunning = false;
        }

        public string UserName
        {
            get
            {
                return panelLoginInfo.UserName;
            }
            set
            {
                panelLoginInfo.UserName = value;
            }
        }

        public string Password
        {
            get
            {
                return panelLoginInfo.Password;
            }
            set
            {
                panelLoginInfo.Password = value;
            }
        }

        /// <summary>
        /// The default closes the form, so an override that does not call Close leaves the form
        /// open after OK.
        /// </summary>
        protected virtual void doButtonOkActionAfterEvent()
        {
            Close();
        }

        /// <summary>
        /// The default does nothing, so the base form raises onLoginOkClicked with no preparation.
        /// </summary>
        protected virtual void doButtonOkActionBeforeEvent()
        {
            return;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        public event EventHandler onLoginOkClicked;

        private System.ComponentModel.IContainer components = null;

        private GuiTemplates.LinkLabelTemplate buttonOk;

        private BasicLoginPromptPanel panelLoginInfo;

        /// <summary>
        /// Layout is derived from the panel's size. The OK link sits 23 px left of the panel's
        /// right edge and 2 px below its bottom, and the client area adds a 5 px margin on the
        /// right and 20 px below the link's top. With the panel at (5,5) and 250 wide, OK lands at
        /// X = 5 + 250 - 23 = 232. MinimumSize is taken from the resulting Size.
        /// </summary>
        private void InitializeComponent()
        {
            this.buttonOk = new GuiTemplates.LinkLabelTemplate();
            this.panelLoginInfo = new LoginUiTest.LoginUi.BasicLoginPromptPanel();
            // 
            // panelLoginInfo
            // 
            this.panelLoginInfo.Location = new System.Drawing.Point(5, 5);
            this.panelLoginInfo.TabIndex = 0;
            // 
            // buttonOk
            // 
            this.buttonOk.Location = new System.Drawing.Point(
                panelLoginInfo.Location.X + panelLoginInfo.Width - 23, 
                panelLoginInfo.Location.Y + panelLoginInfo.Height + 2);
            this.buttonOk.TabIndex = 1;
            this.buttonOk.Text = "OK";
            this.AcceptButton = this.buttonOk;
            // 
            // BasicLoginPromptForm
            // 
            this.ClientSize = new System.Drawing.Size(
                panelLoginInfo.Location.X + panelLoginInfo.Width + 5,
                this.buttonOk.Location.Y + 20);
            this.MinimumSize = this.Size;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.panelLoginInfo);
            this.Text = "Please enter your credentials...";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}

/*
 * A two-row input panel for a user name and a password, built on BorderlessPanel. Releasing Enter
 * in the password box raises OnEnterPressed with the panel as sender, which BasicLoginPromptForm
 * treats as pressing OK. The properties map straight onto the two text boxes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using GuiTemplates;

namespace LoginUiTest.LoginUi
{
    public class BasicLoginPromptPanel : BorderlessPanel
    {
        public BasicLoginPromptPanel()
        {
            InitializeComponent();
            tbPassword.KeyUp += tbPassword_KeyUp;
        }

        private void tbPassword_KeyUp(object sender, KeyEventArgs e)
        {
            if (sender == tbPassword)
            {
                // This fires on key release and only for the password box; Enter in the user name
                // box raises nothing.
                if (e.KeyCode == Keys.Enter && OnEnterPressed != null)
                {
                    OnEnterPressed(this, e);
                }
            }
        }

        public string UserName
        {
            get
            {
                return tbUserName.Text;
            }
            set
            {
                // Null is stored as an empty string, and any other value goes in unchanged.
                if (value == null)
                {
                    tbUserName.Text = string.Empty;
                    return;
                }
                tbUserName.Text = value;
            }
        }

        public string Password
        {
            get
            {
                return tbPassword.Text;
            }
            set
            {
                // Same null-to-empty rule as UserName.
                if (value == null)
                {
                    tbPassword.Text = string.Empty;
                    return;
                }
                tbPassword.Text = value;
            }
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

        public event EventHandler OnEnterPressed;

        private IContainer components = null;

        protected Telerik.WinControls.UI.RadTextBox tbPassword;

        protected Telerik.WinControls.UI.RadLabel labelPassword;

        protected Telerik.WinControls.UI.RadTextBox tbUserName;

        protected Telerik.WinControls.UI.RadLabel labelUsername;

        /// <summary>
        /// Rows are 22 px apart, and the text boxes sit at X 100 and are 150 wide. That makes the
        /// panel 250 wide and as tall as the password box's top (22) plus its height. Size is then
        /// set equal to ClientSize.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();

            this.tbPassword = new Telerik.WinControls.UI.RadTextBox();
            this.labelPassword = new Telerik.WinControls.UI.RadLabel();
            this.tbUserName = new Telerik.WinControls.UI.RadTextBox();
            this.labelUsername = new Telerik.WinControls.UI.RadLabel();
            // labelUsername
            this.labelUsername.AutoSize = true;
            this.labelUsername.Location = new Point(0, 2);
            this.labelUsername.Text = "User Name:";
            // tbUserName
            this.tbUserName.Location = new System.Drawing.Point(100, 0);
            this.tbUserName.Width = 150;
            this.tbUserName.TabIndex = 0;
            // labelPassword
            this.labelPassword.AutoSize = true;
            this.labelPassword.Location = new Point(
                this.labelUsername.Location.X,
                this.labelUsername.Location.Y + 22);
            this.labelPassword.Text = "Password:";
            // tbPassword
            this.tbPassword.Location = new System.Drawing.Point(
                this.tbUserName.Location.X, 
                this.tbUserName.Location.Y + 22);
            this.tbPassword.Width = this.tbUserName.Width;
            this.tbPassword.TabIndex = 1;
            this.tbPassword.PasswordChar = '●';
            // BasicLoginPromptPanel
            this.Controls.Add(this.labelUsername);
            this.Controls.Add(this.tbUserName);
            this.Controls.Add(this.labelPassword);
            this.Controls.Add(this.tbPassword);
            
            this.ClientSize = new System.Drawing.Size(
                this.tbUserName.Location.X + this.tbUserName.Width,
                this.tbPassword.Location.Y + this.tbPassword.Height);
            this.Size = this.ClientSize;
        }

        #endregion
    }
}

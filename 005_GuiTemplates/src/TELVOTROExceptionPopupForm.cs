/*
 * Shows an exception report in a read-only text box with Close, Terminate and Send Error Report
 * links. Callers use the public constructor, which first runs the private one to build the
 * controls and wire events, then formats the message; the text box is filled only once the form is
 * shown. Terminate sets DialogResult to Abort before disposing, while Close only disposes. Send
 * Error Report opens a mailto link to the given recipient with the text box contents as body.
 */
using System;
using System.Windows.Forms;

namespace GuiTemplates
{
    public class TELVOTROExceptionPopupForm : Form
    {
        private System.ComponentModel.IContainer components;
        private Telerik.WinControls.UI.RadLabel radLabel1;
        private Telerik.WinControls.UI.RadLabel radLabel2;
        private Telerik.WinControls.UI.RadTextBox exceptionTextBox;
        private LinkLabelTemplate sendReportLink;
        private LinkLabelTemplate closeLink;
        private Telerik.WinControls.UI.RadLabel radLabel3;
        private LinkLabelTemplate terminateLink;

        /// <summary>
        /// Used for the mail subject.
        /// </summary>
        private String software = "";
        private String softwareVersion = "";
        private String destEmail = "support@vendor.example";
        private String errorMessage = "";

        /// <summary>
        /// This Ctor is private because it should only be used to instantiate an "embedded" form using the Designer.
        /// EXTERNAL users of this constructor should use the other constructor with multiple arguments.
        /// </summary>
        private TELVOTROExceptionPopupForm()
        {
            InitializeComponent();
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.sendReportLink.Click += new System.EventHandler(this.sendReportLink_Click);
            this.Shown += TELVOTROExceptionPopupForm_Shown;
            this.terminateLink.Click += new System.EventHandler(this.terminateLink_Click);
        }

        /// <summary>
        /// A caller that shows the form with ShowDialog can read Abort here to tell Terminate apart
        /// from Close.
        /// </summary>
        private void terminateLink_Click(object sender, EventArgs e) {
            this.DialogResult = DialogResult.Abort;
            Dispose();
        }

        /// <summary>
        /// Filling the text here, then selecting nothing, leaves the caret at the start; both
        /// scroll bars are needed because WordWrap is off.
        /// </summary>
        private void TELVOTROExceptionPopupForm_Shown(object sender, EventArgs e)
        {
            exceptionTextBox.Text = errorMessage;
            exceptionTextBox.Select(0, 0);
            exceptionTextBox.ScrollBars = ScrollBars.Both;
        }

        private void sendReportLink_Click(object sender, EventArgs e)
        {
            // Process.Start hands the mailto URI to the system, which opens the default mail
            // program.
            System.Diagnostics.Process email = new System.Diagnostics.Process();
            // The body is percent-escaped as a whole, so line breaks, '%', '#', '?' and '&' survive
            // inside the mailto body.
            string body = Uri.EscapeDataString(exceptionTextBox.Text);
            email.StartInfo.FileName = "mailto:" + destEmail +
                "?subject=" + Uri.EscapeDataString("[Error Report] " + software) + "&body=" + body;
            email.Start();
        }

        /// <summary>
        /// This Ctor is what external Users of the Form should use. It calls the private Ctor, which instantiates
        /// the form elements using the Designer.
        /// </summary>
        public TELVOTROExceptionPopupForm(Exception e, String softwareName, String softwareVersion, String destEmail) : this()
        {
            // Example: name "App" and version "2.1" give "App [2.1] - Error Message:" and a blank
            // line, followed by the exception text.
            errorMessage = softwareName + " [" + softwareVersion + "] - Error Message:\r\n\r\n";
            errorMessage += e.ToString();
            // The direct inner exception is appended as its own block below a row of '#'
            // characters.
            if (e.InnerException != null) {
                errorMessage += "\r\n####################################################################\r\n";
                errorMessage += e.InnerException.ToString();
            }

            errorMessage += "\r\n\r\n";

            software = softwareName;
            this.softwareVersion = softwareVersion;
            this.destEmail = destEmail;

            // Turns "Terminate" into, for example, "Terminate App".
            terminateLink.Text += " " + softwareName;
        }

        private void closeLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Dispose();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TELVOTROExceptionPopupForm));
            this.radLabel1 = new Telerik.WinControls.UI.RadLabel();
            this.radLabel2 = new Telerik.WinControls.UI.RadLabel();
            this.exceptionTextBox = new Telerik.WinControls.UI.RadTextBox();
            this.radLabel3 = new Telerik.WinControls.UI.RadLabel();
            this.closeLink = new LinkLabelTemplate();
            this.sendReportLink = new LinkLabelTemplate();
            this.terminateLink = new LinkLabelTemplate();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.exceptionTextBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel3)).BeginInit();
            this.SuspendLayout();
            // 
            // radLabel1
            // 
            this.radLabel1.Font = new System.Drawing.Font("Segoe UI", 36F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radLabel1.Location = new System.Drawing.Point(12, 12);
            this.radLabel1.Size = new System.Drawing.Size(155, 72);
            this.radLabel1.TabIndex = 0;
            this.radLabel1.Text = "Oops!";
            // 
            // radLabel2
            // 
            this.radLabel2.Font = new System.Drawing.Font("Segoe UI", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radLabel2.Location = new System.Drawing.Point(12, 90);
            this.radLabel2.Size = new System.Drawing.Size(423, 37);
            this.radLabel2.TabIndex = 1;
            this.radLabel2.Text = "Something unexpected happened...";
            // 
            // exceptionTextBox
            // 
            this.exceptionTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.exceptionTextBox.AutoScroll = true;
            this.exceptionTextBox.AutoSize = false;
            this.exceptionTextBox.Location = new System.Drawing.Point(12, 166);
            this.exceptionTextBox.Multiline = true;
            this.exceptionTextBox.ReadOnly = true;
            this.exceptionTextBox.Size = new System.Drawing.Size(628, 226);
            this.exceptionTextBox.TabIndex = 2;
            this.exceptionTextBox.WordWrap = false;
            // 
            // radLabel3
            // 
            this.radLabel3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.radLabel3.AutoSize = false;
            this.radLabel3.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("radLabel3.BackgroundImage")));
            this.radLabel3.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.radLabel3.Location = new System.Drawing.Point(485, 14);
            this.radLabel3.Size = new System.Drawing.Size(155, 137);
            this.radLabel3.TabIndex = 5;
            // 
            // closeLink
            // 
            this.closeLink.ActiveLinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(194)))), ((int)(((byte)(41)))), ((int)(((byte)(42)))));
            this.closeLink.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.closeLink.AutoSize = true;
            this.closeLink.Cursor = System.Windows.Forms.Cursors.Hand;
            this.closeLink.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(152)))), ((int)(((byte)(212)))));
            this.closeLink.Location = new System.Drawing.Point(9, 408);
            this.closeLink.Size = new System.Drawing.Size(33, 13);
            this.closeLink.TabIndex = 4;
            this.closeLink.TabStop = true;
            this.closeLink.Text = "Close";
            this.closeLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.closeLink_LinkClicked);
            // 
            // sendReportLink
            // 
            this.sendReportLink.ActiveLinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(194)))), ((int)(((byte)(41)))), ((int)(((byte)(42)))));
            this.sendReportLink.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.sendReportLink.AutoSize = true;
            this.sendReportLink.Cursor = System.Windows.Forms.Cursors.Hand;
            this.sendReportLink.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(152)))), ((int)(((byte)(212)))));
            this.sendReportLink.Location = new System.Drawing.Point(548, 408);
            this.sendReportLink.Size = new System.Drawing.Size(92, 13);
            this.sendReportLink.TabIndex = 3;
            this.sendReportLink.TabStop = true;
            this.sendReportLink.Text = "Send Error Report";
            // 
            // terminateLink
            // 
            this.terminateLink.ActiveLinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(194)))), ((int)(((byte)(41)))), ((int)(((byte)(42)))));
            this.terminateLink.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.terminateLink.AutoSize = true;
            this.terminateLink.Cursor = System.Windows.Forms.Cursors.Hand;
            this.terminateLink.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(152)))), ((int)(((byte)(212)))));
            this.terminateLink.Location = new System.Drawing.Point(68, 408);
            this.terminateLink.Size = new System.Drawing.Size(54, 13);
            this.terminateLink.TabIndex = 6;
            this.terminateLink.TabStop = true;
            this.terminateLink.Text = "Terminate";
            // 
            // TELVOTROExceptionPopupForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(652, 439);
            this.Controls.Add(this.terminateLink);
            this.Controls.Add(this.radLabel3);
            this.Controls.Add(this.closeLink);
            this.Controls.Add(this.sendReportLink);
            this.Controls.Add(this.exceptionTextBox);
            this.Controls.Add(this.radLabel2);
            this.Controls.Add(this.radLabel1);
            this.Text = "TELVOTROExceptionPopupForm";
            ((System.ComponentModel.ISupportInitialize)(this.radLabel1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.exceptionTextBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel3)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Telerik.WinControls.UI;

namespace GuiTemplates
{
    partial class GenericWebDownloadForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private Telerik.WinControls.UI.RadLabel messageBox;
        private Telerik.WinControls.UI.RadProgressBar progressBar;
        private GuiTemplates.LinkLabelTemplate cancelLink;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.messageBox = new Telerik.WinControls.UI.RadLabel();
            this.progressBar = new Telerik.WinControls.UI.RadProgressBar();
            this.cancelLink = new GuiTemplates.LinkLabelTemplate();
            ((System.ComponentModel.ISupportInitialize)(this.messageBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.progressBar)).BeginInit();
            this.SuspendLayout();
            // 
            // messageBox
            // 
            this.messageBox.Location = new System.Drawing.Point(12, 12);
            this.messageBox.Size = new System.Drawing.Size(58, 18);
            this.messageBox.TabIndex = 0;
            this.messageBox.Text = "Message...";
            // 
            // progressBar
            // 
            this.progressBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.progressBar.Location = new System.Drawing.Point(12, 54);
            this.progressBar.Size = new System.Drawing.Size(245, 20);
            this.progressBar.TabIndex = 1;
            // 
            // cancelLink
            // 
            this.cancelLink.ActiveLinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(194)))), ((int)(((byte)(41)))), ((int)(((byte)(42)))));
            this.cancelLink.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cancelLink.AutoSize = true;
            this.cancelLink.Cursor = System.Windows.Forms.Cursors.Hand;
            this.cancelLink.DisabledLooksLikeLabel = false;
            this.cancelLink.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(152)))), ((int)(((byte)(212)))));
            this.cancelLink.Location = new System.Drawing.Point(263, 57);
            this.cancelLink.Size = new System.Drawing.Size(40, 13);
            this.cancelLink.TabIndex = 2;
            this.cancelLink.TabStop = true;
            this.cancelLink.Text = "Cancel";
            // 
            // GenericWebDownloadForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(313, 89);
            this.Controls.Add(this.cancelLink);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.messageBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Text = "Downloading...";
            ((System.ComponentModel.ISupportInitialize)(this.messageBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.progressBar)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}

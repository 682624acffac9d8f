/*
 * Small dialog showing an error message with a given title and icon, and an OK link that closes
 * it; the maximize and minimize boxes are turned off.
 */
using System;
using System.Windows.Forms;
using Telerik.WinControls.UI;
using System.Drawing;

namespace GuiTemplates {

    public class TelvotroErrorMessageBox : RadForm {

        #region ErrorBoxElements
        private RadLabel errorLabel;
        private LinkLabelTemplate okayLink;
        #endregion

        /// <summary>
        /// The arguments overwrite the designer's placeholder label text and the empty title.
        /// </summary>
        public TelvotroErrorMessageBox(String errorMsg, String titleText, Icon formIcon) {
            InitializeComponent();
            errorLabel.Text = errorMsg;
            Text = titleText;
            Icon = formIcon;
            MaximizeBox = false;
            MinimizeBox = false;
            okayLink.Click += okayLink_Click;
        }

        private void InitializeComponent() {
            okayLink = new LinkLabelTemplate();
            errorLabel = new RadLabel();
            ((System.ComponentModel.ISupportInitialize)(this.errorLabel)).BeginInit();
            this.SuspendLayout();
            // 
            // okayLink
            // 
            this.okayLink.ActiveLinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(194)))), ((int)(((byte)(41)))), ((int)(((byte)(42)))));
            this.okayLink.AutoSize = true;
            this.okayLink.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(152)))), ((int)(((byte)(212)))));
            this.okayLink.Location = new System.Drawing.Point(145, 65);
            this.okayLink.Name = "okayLink";
            this.okayLink.Size = new System.Drawing.Size(22, 13);
            this.okayLink.TabIndex = 0;
            this.okayLink.TabStop = true;
            this.okayLink.Text = "OK";
            // 
            // errorLabel
            // 
            this.errorLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.errorLabel.AutoSize = false;
            this.errorLabel.BackColor = System.Drawing.Color.Transparent;
            this.errorLabel.Location = new System.Drawing.Point(0, 25);
            this.errorLabel.Name = "label1";
            this.errorLabel.RootElement.AccessibleDescription = null;
            this.errorLabel.RootElement.AccessibleName = null;
            this.errorLabel.Size = new System.Drawing.Size(317, 18);
            this.errorLabel.TabIndex = 1;
            this.errorLabel.Text = "hi";
            this.errorLabel.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // TelvotroErrorMessageBox
            // 
            this.ClientSize = new System.Drawing.Size(309, 87);
            this.Controls.Add(this.errorLabel);
            this.Controls.Add(this.okayLink);
            this.Name = "TelvotroErrorMessageBox";
            this.RootElement.ApplyShapeToControl = true;
            ((System.ComponentModel.ISupportInitialize)(this.errorLabel)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void okayLink_Click(object sender, EventArgs e) {
            Close();
        }
    }
}

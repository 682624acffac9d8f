using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Telerik.WinControls.UI;

namespace GuiTemplates {
    partial class SimpleTextInputForm {
        private IContainer components = null;

        private BorderlessPanel textBoxPanel;
        private RadTextBox textInputBox;
        private BorderlessPanel buttonPanel;
        private LinkLabelTemplate cancelLink;
        private LinkLabelTemplate okLink;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.textBoxPanel = new BorderlessPanel();
            this.textInputBox = new RadTextBox();
            this.buttonPanel = new BorderlessPanel();
            this.okLink = new LinkLabelTemplate();
            this.cancelLink = new LinkLabelTemplate();
            ((ISupportInitialize)(this.textBoxPanel)).BeginInit();
            this.textBoxPanel.SuspendLayout();
            ((ISupportInitialize)(this.textInputBox)).BeginInit();
            ((ISupportInitialize)(this.buttonPanel)).BeginInit();
            this.buttonPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // textBoxPanel
            // 
            this.textBoxPanel.Controls.Add(this.textInputBox);
            this.textBoxPanel.Dock = DockStyle.Fill;
            this.textBoxPanel.Location = new Point(0, 0);
            this.textBoxPanel.Size = new Size(259, 36);
            this.textBoxPanel.TabIndex = 0;
            // 
            // textInputBox
            // 
            this.textInputBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.textInputBox.AutoSize = false;
            this.textInputBox.Location = new Point(3, 3);
            this.textInputBox.Size = new Size(253, 27);
            this.textInputBox.TabIndex = 0;
            this.textInputBox.TabStop = false;
            this.textInputBox.AcceptsReturn = true;
            this.textInputBox.WordWrap = false;
            this.textInputBox.Multiline = true;
            // 
            // buttonPanel
            // 
            this.buttonPanel.Controls.Add(this.cancelLink);
            this.buttonPanel.Controls.Add(this.okLink);
            this.buttonPanel.Dock = DockStyle.Bottom;
            this.buttonPanel.Location = new Point(0, 36);
            this.buttonPanel.Size = new Size(259, 22);
            this.buttonPanel.TabIndex = 1;
            // 
            // cancelLink
            // 
            this.cancelLink.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.cancelLink.AutoSize = true;
            this.cancelLink.Location = new Point(6, 3);
            this.cancelLink.Size = new Size(41, 13);
            this.cancelLink.TabIndex = 1;
            this.cancelLink.TabStop = true;
            this.cancelLink.Text = "Cancel";
            // 
            // okLink
            // 
            this.okLink.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.okLink.AutoSize = true;
            this.okLink.Location = new Point(225, 3);
            this.okLink.Size = new Size(22, 13);
            this.okLink.TabIndex = 0;
            this.okLink.TabStop = true;
            this.okLink.Text = "OK";
            // 
            // SimpleTextInputForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(259, 58);
            this.Controls.Add(this.textBoxPanel);
            this.Controls.Add(this.buttonPanel);
            this.Text = "Form1";
            ((ISupportInitialize)(this.textBoxPanel)).EndInit();
            this.textBoxPanel.ResumeLayout(false);
            ((ISupportInitialize)(this.textInputBox)).EndInit();
            ((ISupportInitialize)(this.buttonPanel)).EndInit();
            this.buttonPanel.ResumeLayout(false);
            this.buttonPanel.PerformLayout();
            this.ResumeLayout(false);
            this.okLink.Click += new System.EventHandler(this.okLink_Click);
            this.cancelLink.Click += new System.EventHandler(this.cancelButton_Click);
        }
    }
}

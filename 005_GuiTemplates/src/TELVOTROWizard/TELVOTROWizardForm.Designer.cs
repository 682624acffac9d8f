using Telerik.WinControls.UI;

namespace GuiTemplates.TELVOTROWizard
{
    partial class TELVOTROWizardForm<ResultObject>
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private RadPanel buttonPanel;
        private LinkLabelTemplate previousLink;
        private LinkLabelTemplate forwardLink;
        private RadPanel mainContentPanel;
        private RadPanel titelPanel;
        private RadLabel titelLabel;
        private LinkLabelTemplate finishLink;
        private System.Windows.Forms.FlowLayoutPanel navBar;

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

        private void InitializeComponent()
        {
            this.buttonPanel = new Telerik.WinControls.UI.RadPanel();
            this.previousLink = new GuiTemplates.LinkLabelTemplate();
            this.forwardLink = new GuiTemplates.LinkLabelTemplate();
            this.finishLink = new GuiTemplates.LinkLabelTemplate();
            this.mainContentPanel = new Telerik.WinControls.UI.RadPanel();
            this.titelPanel = new Telerik.WinControls.UI.RadPanel();
            this.titelLabel = new Telerik.WinControls.UI.RadLabel();
            this.navBar = new System.Windows.Forms.FlowLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this.buttonPanel)).BeginInit();
            this.buttonPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mainContentPanel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.titelPanel)).BeginInit();
            this.titelPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.titelLabel)).BeginInit();
            this.SuspendLayout();
            // 
            // buttonPanel
            // 
            this.buttonPanel.BackColor = System.Drawing.Color.White;
            this.buttonPanel.Controls.Add(this.previousLink);
            this.buttonPanel.Controls.Add(this.forwardLink);
            this.buttonPanel.Controls.Add(this.finishLink);
            this.buttonPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.buttonPanel.Location = new System.Drawing.Point(0, 568);
            this.buttonPanel.Padding = new System.Windows.Forms.Padding(20, 5, 20, 5);
            this.buttonPanel.Size = new System.Drawing.Size(800, 32);
            this.buttonPanel.TabIndex = 0;
            // 
            // previousLink
            // 
            this.previousLink.ActiveLinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(194)))), ((int)(((byte)(41)))), ((int)(((byte)(42)))));
            this.previousLink.AutoSize = true;
            this.previousLink.Cursor = System.Windows.Forms.Cursors.Hand;
            this.previousLink.DisabledLinkColor = System.Drawing.Color.Gray;
            this.previousLink.DisabledLooksLikeLabel = false;
            this.previousLink.Dock = System.Windows.Forms.DockStyle.Left;
            this.previousLink.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(152)))), ((int)(((byte)(212)))));
            this.previousLink.Location = new System.Drawing.Point(20, 5);
            this.previousLink.Size = new System.Drawing.Size(31, 13);
            this.previousLink.TabIndex = 1;
            this.previousLink.TabStop = true;
            this.previousLink.Text = "Back";
            this.previousLink.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // forwardLink
            // 
            this.forwardLink.ActiveLinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(194)))), ((int)(((byte)(41)))), ((int)(((byte)(42)))));
            this.forwardLink.AutoSize = true;
            this.forwardLink.Cursor = System.Windows.Forms.Cursors.Hand;
            this.forwardLink.DisabledLinkColor = System.Drawing.Color.Gray;
            this.forwardLink.DisabledLooksLikeLabel = false;
            this.forwardLink.Dock = System.Windows.Forms.DockStyle.Right;
            this.forwardLink.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(152)))), ((int)(((byte)(212)))));
            this.forwardLink.Location = new System.Drawing.Point(697, 5);
            this.forwardLink.Margin = new System.Windows.Forms.Padding(3, 0, 10, 0);
            this.forwardLink.Size = new System.Drawing.Size(30, 13);
            this.forwardLink.TabIndex = 0;
            this.forwardLink.TabStop = true;
            this.forwardLink.Text = "Next";
            this.forwardLink.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // finishLink
            // 
            this.finishLink.ActiveLinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(194)))), ((int)(((byte)(41)))), ((int)(((byte)(42)))));
            this.finishLink.AutoSize = true;
            this.finishLink.Cursor = System.Windows.Forms.Cursors.Hand;
            this.finishLink.DisabledLinkColor = System.Drawing.Color.Gray;
            this.finishLink.DisabledLooksLikeLabel = false;
            this.finishLink.Dock = System.Windows.Forms.DockStyle.Right;
            this.finishLink.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(152)))), ((int)(((byte)(212)))));
            this.finishLink.Location = new System.Drawing.Point(727, 5);
            this.finishLink.Margin = new System.Windows.Forms.Padding(10, 0, 3, 0);
            this.finishLink.Padding = new System.Windows.Forms.Padding(15, 0, 0, 0);
            this.finishLink.Size = new System.Drawing.Size(53, 13);
            this.finishLink.TabIndex = 2;
            this.finishLink.TabStop = true;
            this.finishLink.Text = "Finish";
            this.finishLink.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // mainContentPanel
            // 
            this.mainContentPanel.BackColor = System.Drawing.Color.White;
            this.mainContentPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mainContentPanel.Location = new System.Drawing.Point(0, 80);
            this.mainContentPanel.Size = new System.Drawing.Size(800, 488);
            this.mainContentPanel.TabIndex = 1;
            // 
            // titelPanel
            // 
            this.titelPanel.BackColor = System.Drawing.Color.White;
            this.titelPanel.Controls.Add(this.titelLabel);
            this.titelPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.titelPanel.Location = new System.Drawing.Point(0, 0);
            this.titelPanel.Size = new System.Drawing.Size(800, 51);
            this.titelPanel.TabIndex = 2;
            // 
            // titelLabel
            // 
            this.titelLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.titelLabel.AutoSize = false;
            this.titelLabel.Location = new System.Drawing.Point(12, 5);
            this.titelLabel.Size = new System.Drawing.Size(776, 42);
            this.titelLabel.TabIndex = 0;
            // 
            // navBar
            // 
            this.navBar.BackColor = System.Drawing.Color.White;
            this.navBar.Dock = System.Windows.Forms.DockStyle.Top;
            this.navBar.Location = new System.Drawing.Point(0, 51);
            this.navBar.Size = new System.Drawing.Size(800, 29);
            this.navBar.Margin = new System.Windows.Forms.Padding(10, 5, 10, 10);
            this.navBar.TabIndex = 3;
            this.navBar.FlowDirection = System.Windows.Forms.FlowDirection.LeftToRight;
            // 
            // TELVOTROWizardForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 600);
            this.Controls.Add(this.mainContentPanel);
            this.Controls.Add(this.navBar);
            this.Controls.Add(this.titelPanel);
            this.Controls.Add(this.buttonPanel);
            this.Text = "TELVOTROWizardForm";
            ((System.ComponentModel.ISupportInitialize)(this.buttonPanel)).EndInit();
            this.buttonPanel.ResumeLayout(false);
            this.buttonPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mainContentPanel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.titelPanel)).EndInit();
            this.titelPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.titelLabel)).EndInit();
            this.ResumeLayout(false);

        }
    }
}

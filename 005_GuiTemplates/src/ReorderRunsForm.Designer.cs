namespace GuiTemplates
{
    partial class ReorderRunsForm
    {
        private System.ComponentModel.IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReorderRunsForm));
            this.mainPanel = new GuiTemplates.BorderlessPanel();
            this.treeAndTextPanel = new GuiTemplates.BorderlessPanel();
            this.treePanel = new Telerik.WinControls.UI.RadPanel();
            this.treeView = new Telerik.WinControls.UI.RadTreeView();
            this.descriptionLabel = new System.Windows.Forms.Label();
            this.buttonsPanel = new GuiTemplates.BorderlessPanel();
            this.applySortLink = new GuiTemplates.LinkLabelTemplate();
            ((System.ComponentModel.ISupportInitialize)(this.mainPanel)).BeginInit();
            this.mainPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.treeAndTextPanel)).BeginInit();
            this.treeAndTextPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.treePanel)).BeginInit();
            this.treePanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.treeView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonsPanel)).BeginInit();
            this.buttonsPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainPanel
            // 
            this.mainPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mainPanel.BackColor = System.Drawing.Color.White;
            this.mainPanel.Controls.Add(this.treeAndTextPanel);
            this.mainPanel.Location = new System.Drawing.Point(0, 0);
            this.mainPanel.Name = "mainPanel";
            this.mainPanel.Size = new System.Drawing.Size(484, 417);
            this.mainPanel.TabIndex = 7;
            // 
            // treeAndTextPanel
            // 
            this.treeAndTextPanel.BackColor = System.Drawing.Color.White;
            this.treeAndTextPanel.Controls.Add(this.treePanel);
            this.treeAndTextPanel.Controls.Add(this.descriptionLabel);
            this.treeAndTextPanel.Padding = new System.Windows.Forms.Padding(10);
            this.treeAndTextPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeAndTextPanel.Location = new System.Drawing.Point(0, 0);
            this.treeAndTextPanel.Name = "treeAndTextPanel";
            this.treeAndTextPanel.Size = new System.Drawing.Size(484, 417);
            this.treeAndTextPanel.TabIndex = 2;
            // 
            // treePanel
            // 
            this.treePanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treePanel.Controls.Add(this.treeView);
            this.treePanel.PanelElement.PanelBorder.Width = 0F;
            this.treePanel.Padding = new System.Windows.Forms.Padding(0, 10, 0, 0);
            this.treePanel.Location = new System.Drawing.Point(12, 68);
            this.treePanel.Name = "treePanel";
            this.treePanel.Size = new System.Drawing.Size(460, 346);
            this.treePanel.TabIndex = 7;
            // 
            // treeView
            // 
            this.treeView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeView.Location = new System.Drawing.Point(0, 0);
            this.treeView.Name = "treeView";
            this.treeView.Size = new System.Drawing.Size(460, 346);
            this.treeView.SpacingBetweenNodes = -1;
            this.treeView.TabIndex = 0;
            this.treeView.Text = "radTreeView1";
            // 
            // descriptionLabel
            // 
            this.descriptionLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this.descriptionLabel.BackColor = System.Drawing.Color.White;
            this.descriptionLabel.Location = new System.Drawing.Point(3, 13);
            this.descriptionLabel.Name = "descriptionLabel";
            this.descriptionLabel.Size = new System.Drawing.Size(478, 49);
            this.descriptionLabel.TabIndex = 6;
            this.descriptionLabel.Text = resources.GetString("descriptionLabel.Text");
            // 
            // buttonsPanel
            // 
            this.buttonsPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonsPanel.BackColor = System.Drawing.Color.White;
            this.buttonsPanel.Controls.Add(this.applySortLink);
            this.buttonsPanel.Location = new System.Drawing.Point(0, 417);
            this.buttonsPanel.Name = "buttonsPanel";
            this.buttonsPanel.Size = new System.Drawing.Size(484, 35);
            this.buttonsPanel.TabIndex = 8;
            // 
            // applySortLink
            // 
            this.applySortLink.ActiveLinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(194)))), ((int)(((byte)(41)))), ((int)(((byte)(42)))));
            this.applySortLink.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.applySortLink.AutoSize = true;
            this.applySortLink.Cursor = System.Windows.Forms.Cursors.Hand;
            this.applySortLink.DisabledLinkColor = System.Drawing.Color.Gray;
            this.applySortLink.DisabledLooksLikeLabel = false;
            this.applySortLink.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(152)))), ((int)(((byte)(212)))));
            this.applySortLink.Location = new System.Drawing.Point(436, 13);
            this.applySortLink.Name = "applySortLink";
            this.applySortLink.Size = new System.Drawing.Size(36, 13);
            this.applySortLink.TabIndex = 4;
            this.applySortLink.TabStop = true;
            this.applySortLink.Text = "Apply";
            this.applySortLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.applySortLink_LinkClicked);
            // 
            // ReorderRunsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(484, 452);
            this.Controls.Add(this.buttonsPanel);
            this.Controls.Add(this.mainPanel);
            this.Name = "ReorderRunsForm";
            this.Text = "Reorder Selected Runs";
            ((System.ComponentModel.ISupportInitialize)(this.mainPanel)).EndInit();
            this.mainPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.treeAndTextPanel)).EndInit();
            this.treeAndTextPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.treePanel)).EndInit();
            this.treePanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.treeView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonsPanel)).EndInit();
            this.buttonsPanel.ResumeLayout(false);
            this.buttonsPanel.PerformLayout();
            this.ResumeLayout(false);
        }

        private BorderlessPanel mainPanel;
        private BorderlessPanel buttonsPanel;
        private LinkLabelTemplate applySortLink;
        private BorderlessPanel treeAndTextPanel;
        private System.Windows.Forms.Label descriptionLabel;
        private Telerik.WinControls.UI.RadPanel treePanel;
        private Telerik.WinControls.UI.RadTreeView treeView;
    }
}

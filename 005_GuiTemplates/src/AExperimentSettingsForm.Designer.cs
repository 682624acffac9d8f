namespace GuiTemplates {
	partial class AExperimentSettingsForm {
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.buttonsPanel = new GuiTemplates.BorderlessPanel();
			this.mainPanel = new GuiTemplates.BorderlessPanel();
			this.pageView = new Telerik.WinControls.UI.RadPageView();
			this.confirmLink = new GuiTemplates.LinkLabelTemplate();
			this.cancelLink = new GuiTemplates.LinkLabelTemplate();
			((System.ComponentModel.ISupportInitialize)(this.buttonsPanel)).BeginInit();
			this.buttonsPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.mainPanel)).BeginInit();
			this.mainPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pageView)).BeginInit();
			this.SuspendLayout();
			// 
			// buttonsPanel
			// 
			this.buttonsPanel.BackColor = System.Drawing.Color.White;
			this.buttonsPanel.Controls.Add(this.cancelLink);
			this.buttonsPanel.Controls.Add(this.confirmLink);
			this.buttonsPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.buttonsPanel.Location = new System.Drawing.Point(0, 610);
			this.buttonsPanel.Size = new System.Drawing.Size(846, 28);
			this.buttonsPanel.TabIndex = 0;
			// 
			// mainPanel
			// 
			this.mainPanel.BackColor = System.Drawing.Color.White;
			this.mainPanel.Controls.Add(this.pageView);
			this.mainPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.mainPanel.Location = new System.Drawing.Point(0, 0);
			this.mainPanel.Size = new System.Drawing.Size(846, 610);
			this.mainPanel.TabIndex = 1;
			// 
			// pageView
			// 
			this.pageView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pageView.Location = new System.Drawing.Point(0, 0);
			this.pageView.Size = new System.Drawing.Size(846, 610);
			this.pageView.TabIndex = 0;
			this.pageView.Text = "radPageView1";
			((Telerik.WinControls.UI.RadPageViewStripElement)(this.pageView.GetChildAt(0))).StripButtons = ~Telerik.WinControls.UI.StripViewButtons.None;
			((Telerik.WinControls.UI.RadPageViewStripElement)(this.pageView.GetChildAt(0))).StripAlignment = Telerik.WinControls.UI.StripViewAlignment.Left;
			// 
			// confirmLink
			// 
			this.confirmLink.ActiveLinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(194)))), ((int)(((byte)(41)))), ((int)(((byte)(42)))));
			this.confirmLink.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.confirmLink.AutoSize = true;
			this.confirmLink.Cursor = System.Windows.Forms.Cursors.Hand;
			this.confirmLink.DisabledLooksLikeLabel = false;
			this.confirmLink.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(152)))), ((int)(((byte)(212)))));
			this.confirmLink.Location = new System.Drawing.Point(788, 6);
			this.confirmLink.Size = new System.Drawing.Size(48, 13);
			this.confirmLink.TabIndex = 0;
			this.confirmLink.TabStop = true;
			this.confirmLink.Text = "Confirm";
			// 
			// cancelLink
			// 
			this.cancelLink.ActiveLinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(194)))), ((int)(((byte)(41)))), ((int)(((byte)(42)))));
			this.cancelLink.AutoSize = true;
			this.cancelLink.Cursor = System.Windows.Forms.Cursors.Hand;
			this.cancelLink.DisabledLooksLikeLabel = false;
			this.cancelLink.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(152)))), ((int)(((byte)(212)))));
			this.cancelLink.Location = new System.Drawing.Point(9, 6);
			this.cancelLink.Size = new System.Drawing.Size(41, 13);
			this.cancelLink.TabIndex = 1;
			this.cancelLink.TabStop = true;
			this.cancelLink.Text = "Cancel";
			// 
			// AExperimentSettingsForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.White;
			this.ClientSize = new System.Drawing.Size(846, 638);
			this.Controls.Add(this.mainPanel);
			this.Controls.Add(this.buttonsPanel);
			this.Text = "Experiment Settings";
			((System.ComponentModel.ISupportInitialize)(this.buttonsPanel)).EndInit();
			this.buttonsPanel.ResumeLayout(false);
			this.buttonsPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.mainPanel)).EndInit();
			this.mainPanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pageView)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion

		private BorderlessPanel buttonsPanel;
		private BorderlessPanel mainPanel;
		protected Telerik.WinControls.UI.RadPageView pageView;
		private LinkLabelTemplate cancelLink;
		private LinkLabelTemplate confirmLink;
	}
}

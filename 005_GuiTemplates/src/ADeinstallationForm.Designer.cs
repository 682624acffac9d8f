namespace GuiTemplates {
	partial class ADeinstallationForm {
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ADeinstallationForm));
			this.applicationImageLabel = new Telerik.WinControls.UI.RadLabel();
			this.removeLink = new GuiTemplates.LinkLabelTemplate();
			this.messageLabel = new Telerik.WinControls.UI.RadLabel();
			this.radLabel2 = new Telerik.WinControls.UI.RadLabel();
			this.contentTree = new Telerik.WinControls.UI.RadTreeView();
			this.windows7Theme1 = new Telerik.WinControls.Themes.Windows7Theme();
			((System.ComponentModel.ISupportInitialize)(this.applicationImageLabel)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.messageLabel)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.radLabel2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.contentTree)).BeginInit();
			this.SuspendLayout();
			// 
			// applicationImageLabel
			// 
			this.applicationImageLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.applicationImageLabel.AutoSize = false;
			this.applicationImageLabel.Location = new System.Drawing.Point(291, -2);
			this.applicationImageLabel.Size = new System.Drawing.Size(258, 258);
			this.applicationImageLabel.TabIndex = 0;
			// 
			// removeLink
			// 
			this.removeLink.ActiveLinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(194)))), ((int)(((byte)(41)))), ((int)(((byte)(42)))));
			this.removeLink.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.removeLink.AutoSize = true;
			this.removeLink.DisabledLinkColor = System.Drawing.Color.Gray;
			this.removeLink.DisabledLooksLikeLabel = false;
			this.removeLink.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(152)))), ((int)(((byte)(212)))));
			this.removeLink.Location = new System.Drawing.Point(431, 450);
			this.removeLink.Size = new System.Drawing.Size(92, 13);
			this.removeLink.TabIndex = 1;
			this.removeLink.TabStop = true;
			this.removeLink.Text = "Remove Selected";
			// 
			// messageLabel
			// 
			this.messageLabel.BackColor = System.Drawing.Color.Transparent;
			this.messageLabel.Location = new System.Drawing.Point(12, 48);
			this.messageLabel.Size = new System.Drawing.Size(302, 62);
			this.messageLabel.TabIndex = 2;
			this.messageLabel.Text = "[SOFTWARENAME] is going to be removed from your system.\r\n\r\nPlease select all con" +
				"tent you want to be remove.\r\nBe aware that content can not be recovered once rem" +
				"oved!";
			// 
			// radLabel2
			// 
			this.radLabel2.BackColor = System.Drawing.Color.Transparent;
			this.radLabel2.Font = new System.Drawing.Font("Segoe UI", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.radLabel2.Location = new System.Drawing.Point(12, 10);
			this.radLabel2.Size = new System.Drawing.Size(260, 33);
			this.radLabel2.TabIndex = 3;
			this.radLabel2.Text = "Removing [SOFTWARENAME]...";
			// 
			// contentTree
			// 
			this.contentTree.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.contentTree.Location = new System.Drawing.Point(12, 146);
			this.contentTree.Size = new System.Drawing.Size(524, 284);
			this.contentTree.SpacingBetweenNodes = -1;
			this.contentTree.TabIndex = 0;
			this.contentTree.Text = "radTreeView2";
			// 
			// ADeinstallationForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.White;
			this.ClientSize = new System.Drawing.Size(548, 483);
			this.Controls.Add(this.contentTree);
			this.Controls.Add(this.radLabel2);
			this.Controls.Add(this.messageLabel);
			this.Controls.Add(this.removeLink);
			this.Controls.Add(this.applicationImageLabel);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Text = "Deinstallation";
			((System.ComponentModel.ISupportInitialize)(this.applicationImageLabel)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.messageLabel)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.radLabel2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.contentTree)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
		private Telerik.WinControls.UI.RadLabel applicationImageLabel;
		private LinkLabelTemplate removeLink;
		private Telerik.WinControls.UI.RadLabel messageLabel;
		private Telerik.WinControls.UI.RadLabel radLabel2;
		private Telerik.WinControls.UI.RadTreeView contentTree;
		private Telerik.WinControls.Themes.Windows7Theme windows7Theme1;
	}
}

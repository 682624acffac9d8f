namespace LicenseManager.Perspectives {
    partial class NewReleaseForm {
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NewReleaseForm));
            this.productTypeLabel = new Telerik.WinControls.UI.RadLabel();
            this.radLabel3 = new Telerik.WinControls.UI.RadLabel();
            this.radLabel4 = new Telerik.WinControls.UI.RadLabel();
            this.radLabel6 = new Telerik.WinControls.UI.RadLabel();
            this.releaseNotesPanel = new Telerik.WinControls.UI.RadPanel();
            this.releaseTypeLabel = new Telerik.WinControls.UI.RadLabel();
            this.productDropDown = new GuiTemplates.TemplateDropDownTreeBox();
            this.officialReleaseRadioButton = new Telerik.WinControls.UI.RadRadioButton();
            this.rdReleaseRadioButton = new Telerik.WinControls.UI.RadRadioButton();
            this.versionTextBox = new Telerik.WinControls.UI.RadTextBoxControl();
            this.urlTextBox = new Telerik.WinControls.UI.RadTextBoxControl();
            this.publishButton = new Telerik.WinControls.UI.RadButton();
            ((System.ComponentModel.ISupportInitialize)(this.productTypeLabel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.releaseNotesPanel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.releaseTypeLabel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.versionTextBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.urlTextBox)).BeginInit();
            this.SuspendLayout();
            // 
            // productTypeLabel
            // 
            this.productTypeLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.productTypeLabel.Location = new System.Drawing.Point(81, 12);
            this.productTypeLabel.Name = "productTypeLabel";
            // 
            // 
            // 
            this.productTypeLabel.RootElement.StringAlignment = System.Drawing.StringAlignment.Near;
            this.productTypeLabel.Size = new System.Drawing.Size(47, 18);
            this.productTypeLabel.TabIndex = 12;
            this.productTypeLabel.Text = "Product";
            // 
            // productDropDown
            // 
            this.productDropDown.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.productDropDown.AutoSizeMode = Telerik.WinControls.UI.RadAutoSizeMode.WrapAroundChildren;
            this.productDropDown.Location = new System.Drawing.Point(141, 16);
            this.productDropDown.Name = "productDropDown";
            this.productDropDown.Size = new System.Drawing.Size(242, 27);
            this.productDropDown.TabIndex = 21;
            this.productDropDown.TabStop = false;
            // 
            // releaseTypeLabel
            // 
            this.releaseTypeLabel.Location = new System.Drawing.Point(430, 13);
            this.releaseTypeLabel.Name = "releaseTypeLabel";
            // 
            // 
            // 
            this.releaseTypeLabel.RootElement.StringAlignment = System.Drawing.StringAlignment.Near;
            this.releaseTypeLabel.Size = new System.Drawing.Size(75, 18);
            this.releaseTypeLabel.TabIndex = 24;
            this.releaseTypeLabel.Text = "Release Type";
            // 
            // officialReleaseRadioButton
            // 
            this.officialReleaseRadioButton.Location = new System.Drawing.Point(517, 13);
            this.officialReleaseRadioButton.Name = "officialReleaseRadioButton";
            this.officialReleaseRadioButton.Size = new System.Drawing.Size(126, 20);
            this.officialReleaseRadioButton.TabIndex = 23;
            this.officialReleaseRadioButton.Text = "Official Release";
            // 
            // rdReleaseRadioButton
            // 
            this.rdReleaseRadioButton.Location = new System.Drawing.Point(517, 35);
            this.rdReleaseRadioButton.Name = "rdReleaseRadioButton";
            this.rdReleaseRadioButton.Size = new System.Drawing.Size(118, 20);
            this.rdReleaseRadioButton.TabIndex = 22;
            this.rdReleaseRadioButton.Text = "R&&D Release";
            // 
            // radLabel3
            // 
            this.radLabel3.Location = new System.Drawing.Point(12, 79);
            this.radLabel3.Name = "radLabel3";
            // 
            // 
            // 
            this.radLabel3.RootElement.StringAlignment = System.Drawing.StringAlignment.Near;
            this.radLabel3.Size = new System.Drawing.Size(44, 18);
            this.radLabel3.TabIndex = 25;
            this.radLabel3.Text = "Version";
            // 
            // radLabel4
            // 
            this.radLabel4.Location = new System.Drawing.Point(202, 79);
            this.radLabel4.Name = "radLabel4";
            // 
            // 
            // 
            this.radLabel4.RootElement.StringAlignment = System.Drawing.StringAlignment.Near;
            this.radLabel4.Size = new System.Drawing.Size(27, 18);
            this.radLabel4.TabIndex = 26;
            this.radLabel4.Text = "URL";
            // 
            // versionTextBox
            // 
            this.versionTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.versionTextBox.Location = new System.Drawing.Point(14, 103);
            this.versionTextBox.Name = "versionTextBox";
            // 
            // 
            // 
            this.versionTextBox.RootElement.StringAlignment = System.Drawing.StringAlignment.Near;
            this.versionTextBox.RootElement.Text = resources.GetString("resource.Text");
            this.versionTextBox.Size = new System.Drawing.Size(182, 20);
            this.versionTextBox.TabIndex = 1;
            // 
            // urlTextBox
            // 
            this.urlTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.urlTextBox.Location = new System.Drawing.Point(202, 103);
            this.urlTextBox.Name = "urlTextBox";
            // 
            // 
            // 
            this.urlTextBox.RootElement.StringAlignment = System.Drawing.StringAlignment.Near;
            this.urlTextBox.RootElement.Text = resources.GetString("resource.Text1");
            this.urlTextBox.Size = new System.Drawing.Size(425, 20);
            this.urlTextBox.TabIndex = 2;
            // 
            // radLabel6
            // 
            this.radLabel6.Location = new System.Drawing.Point(12, 133);
            this.radLabel6.Name = "radLabel6";
            // 
            // 
            // 
            this.radLabel6.RootElement.StringAlignment = System.Drawing.StringAlignment.Near;
            this.radLabel6.Size = new System.Drawing.Size(77, 18);
            this.radLabel6.TabIndex = 27;
            this.radLabel6.Text = "Release Notes";
            // 
            // releaseNotesPanel
            // 
            this.releaseNotesPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.releaseNotesPanel.Location = new System.Drawing.Point(12, 155);
            this.releaseNotesPanel.Name = "releaseNotesPanel";
            this.releaseNotesPanel.Size = new System.Drawing.Size(624, 236);
            this.releaseNotesPanel.TabIndex = 28;
            this.releaseNotesPanel.TabStop = false;
            // 
            // publishButton
            // 
            this.publishButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.publishButton.Location = new System.Drawing.Point(561, 397);
            this.publishButton.Name = "publishButton";
            // 
            // 
            // 
            this.publishButton.RootElement.StringAlignment = System.Drawing.StringAlignment.Near;
            this.publishButton.Size = new System.Drawing.Size(75, 24);
            this.publishButton.TabIndex = 29;
            this.publishButton.Text = "Publish";
            ((Telerik.WinControls.UI.RadButtonElement)(this.publishButton.GetChildAt(0))).Text = "Publish";
            // 
            // NewReleaseForm
            // 
            this.AcceptButton = this.publishButton;
            this.FormElement.StringAlignment = System.Drawing.StringAlignment.Near;
            this.MaximumSize = new System.Drawing.Size(5000, 5000);
            this.MinimumSize = new System.Drawing.Size(500, 200);
            this.Name = "NewReleaseForm";
            // 
            // 
            // 
            this.RootElement.StringAlignment = System.Drawing.StringAlignment.Near;
            this.ClientSize = new System.Drawing.Size(648, 430);
            this.Controls.Add(this.productTypeLabel);
            this.Controls.Add(this.releaseTypeLabel);
            this.Controls.Add(this.rdReleaseRadioButton);
            this.Controls.Add(this.productDropDown);
            this.Controls.Add(this.officialReleaseRadioButton);
            this.Controls.Add(this.radLabel3);
            this.Controls.Add(this.radLabel4);
            this.Controls.Add(this.versionTextBox);
            this.Controls.Add(this.urlTextBox);
            this.Controls.Add(this.radLabel6);
            this.Controls.Add(this.releaseNotesPanel);
            this.Controls.Add(this.publishButton);
            ((System.ComponentModel.ISupportInitialize)(this.productTypeLabel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.releaseNotesPanel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.releaseTypeLabel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.versionTextBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.urlTextBox)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
        
        private Telerik.WinControls.UI.RadLabel productTypeLabel;
        private Telerik.WinControls.UI.RadLabel radLabel3;
        private Telerik.WinControls.UI.RadLabel radLabel4;
        private Telerik.WinControls.UI.RadLabel radLabel6;
        private Telerik.WinControls.UI.RadPanel releaseNotesPanel;
        private Telerik.WinControls.UI.RadButton publishButton;
        private Telerik.WinControls.UI.RadTextBoxControl urlTextBox;
        private Telerik.WinControls.UI.RadTextBoxControl versionTextBox;
        private Telerik.WinControls.UI.RadLabel releaseTypeLabel;
        private GuiTemplates.TemplateDropDownTreeBox productDropDown;
        private Telerik.WinControls.UI.RadRadioButton officialReleaseRadioButton;
        private Telerik.WinControls.UI.RadRadioButton rdReleaseRadioButton;
    }
}

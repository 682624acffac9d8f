namespace GuiTemplates
{
    public class FloatRangeSelectionDialog : System.Windows.Forms.Form
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private Telerik.WinControls.UI.RadTextBox lowerBoundaryText;
        private Telerik.WinControls.UI.RadTextBoxControl upperBoundaryText;
        private Telerik.WinControls.UI.RadLabel radLabel1;
        private GuiTemplates.LinkLabelTemplate okButton;
        private GuiTemplates.LinkLabelTemplate linkLabelTemplate1;

        public FloatRangeSelectionDialog()
        {
            InitializeComponent();
            DialogResult = System.Windows.Forms.DialogResult.Cancel;
        }

        public double UpperBoundary { get { return EnvironmentVariables.Util.SafeParse(upperBoundaryText.Text); } }
        public double LowerBoundary { get { return EnvironmentVariables.Util.SafeParse(lowerBoundaryText.Text); } }

        private void okButton_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            double value = 0.0;
            if (!EnvironmentVariables.Util.TrySafeParse(this.upperBoundaryText.Text, false, out value) || !EnvironmentVariables.Util.TrySafeParse(this.lowerBoundaryText.Text, false, out value))
            {
                Telerik.WinControls.RadMessageBox.Show(this, "One of the boundaries is not a valid floating point number",
                            "Invalid Input",
                            System.Windows.Forms.MessageBoxButtons.OK,
                            Telerik.WinControls.RadMessageIcon.Error);
                return;
            }
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Close();
        }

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
            this.lowerBoundaryText = new Telerik.WinControls.UI.RadTextBox();
            this.upperBoundaryText = new Telerik.WinControls.UI.RadTextBoxControl();
            this.radLabel1 = new Telerik.WinControls.UI.RadLabel();
            this.okButton = new GuiTemplates.LinkLabelTemplate();
            this.linkLabelTemplate1 = new GuiTemplates.LinkLabelTemplate();
            ((System.ComponentModel.ISupportInitialize)(this.lowerBoundaryText)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.upperBoundaryText)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel1)).BeginInit();
            this.SuspendLayout();
            // 
            // lowerBoundaryText
            // 
            this.lowerBoundaryText.Location = new System.Drawing.Point(12, 25);
            this.lowerBoundaryText.Size = new System.Drawing.Size(100, 20);
            this.lowerBoundaryText.TabIndex = 0;
            this.lowerBoundaryText.Text = "0.0";
            // 
            // upperBoundaryText
            // 
            this.upperBoundaryText.Location = new System.Drawing.Point(204, 25);
            this.upperBoundaryText.Size = new System.Drawing.Size(100, 20);
            this.upperBoundaryText.TabIndex = 1;
            this.upperBoundaryText.Text = "0.0";
            // 
            // radLabel1
            // 
            this.radLabel1.Location = new System.Drawing.Point(130, 27);
            this.radLabel1.Size = new System.Drawing.Size(56, 18);
            this.radLabel1.TabIndex = 2;
            this.radLabel1.Text = "< Value <";
            // 
            // okButton
            // 
            this.okButton.ActiveLinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(194)))), ((int)(((byte)(41)))), ((int)(((byte)(42)))));
            this.okButton.AutoSize = true;
            this.okButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.okButton.DisabledLooksLikeLabel = false;
            this.okButton.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(152)))), ((int)(((byte)(212)))));
            this.okButton.Location = new System.Drawing.Point(269, 60);
            this.okButton.Size = new System.Drawing.Size(22, 13);
            this.okButton.TabIndex = 3;
            this.okButton.TabStop = true;
            this.okButton.Text = "OK";
            this.okButton.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.okButton_LinkClicked);
            // 
            // linkLabelTemplate1
            // 
            this.linkLabelTemplate1.ActiveLinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(194)))), ((int)(((byte)(41)))), ((int)(((byte)(42)))));
            this.linkLabelTemplate1.AutoSize = true;
            this.linkLabelTemplate1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.linkLabelTemplate1.DisabledLooksLikeLabel = false;
            this.linkLabelTemplate1.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(152)))), ((int)(((byte)(212)))));
            this.linkLabelTemplate1.Location = new System.Drawing.Point(22, 60);
            this.linkLabelTemplate1.Size = new System.Drawing.Size(40, 13);
            this.linkLabelTemplate1.TabIndex = 4;
            this.linkLabelTemplate1.TabStop = true;
            this.linkLabelTemplate1.Text = "Cancel";
            this.linkLabelTemplate1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelTemplate1_LinkClicked);
            // 
            // FloatRangeSelectionDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(315, 92);
            this.Controls.Add(this.linkLabelTemplate1);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.radLabel1);
            this.Controls.Add(this.upperBoundaryText);
            this.Controls.Add(this.lowerBoundaryText);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Select Range";
            ((System.ComponentModel.ISupportInitialize)(this.lowerBoundaryText)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.upperBoundaryText)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private void linkLabelTemplate1_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Close();
        }

        #endregion
    }
}

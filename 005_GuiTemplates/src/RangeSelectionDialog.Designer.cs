using System;
using System.Windows.Forms;

namespace GuiTemplates
{
    public class RangeSelectionDialog : System.Windows.Forms.Form
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private static System.Windows.Forms.ToolTip tooltip = new TooltipTemplate(null);
        private Telerik.WinControls.UI.RadTrackBar radTrackBar1;
        private GuiTemplates.LinkLabelTemplate okButton;
        private GuiTemplates.LinkLabelTemplate cancelButton;

        private double displayCorrectionFactor = 1.0;
        private string displayFormat = "0.##";

        private RangeSelectionDialog()
        {
            InitializeComponent();
            
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
        }

        public RangeSelectionDialog(int min, int max, int rangeStart, int rangeEnd, double displayCorrectionFactor = 1.0, string displayFormat = "0.##")
            :this()
        {
            this.displayCorrectionFactor = displayCorrectionFactor;
            this.displayFormat = displayFormat;

            radTrackBar1.Minimum = min;
            radTrackBar1.Maximum = max;
            radTrackBar1.Ranges[0].Start = rangeStart;
            radTrackBar1.Ranges[0].End = rangeEnd;

            tooltip.UseFading = false;

            this.okButton.Click += OkButton_Click;
            this.cancelButton.Click += CancelButton_Click;
            this.radTrackBar1.Ranges.CollectionChanged += Ranges_CollectionChanged;
            this.radTrackBar1.MouseUp += RadTrackBar1_MouseUp;
            this.radTrackBar1.LabelFormatting += RadTrackBar1_LabelFormatting;
        }

        private void RadTrackBar1_LabelFormatting(object sender, Telerik.WinControls.UI.LabelFormattingEventArgs e)
        {
            int value = 0;
            if (e.LabelElement.Tag is int)
            {
                value = (int)e.LabelElement.Tag;
            }
            else
            {
                value = int.Parse(e.LabelElement.Text);
                e.LabelElement.Tag = value;
            }

            var corrected = formatValue(value);

            e.LabelElement.Text = corrected.ToString(displayFormat);
        }

        private double formatValue(int value)
        {
            return (value * displayCorrectionFactor);
        }

        private void Ranges_CollectionChanged(object sender, Telerik.WinControls.Data.NotifyCollectionChangedEventArgs args)
        {
            System.Drawing.Point mousepoint = this.PointToClient(Cursor.Position);
            tooltip.ToolTipTitle = "Selected Range";
            var range = (Telerik.WinControls.UI.TrackBarRange)args.NewItems[0];
            var start = formatValue((int)range.Start);
            var end = formatValue((int)range.End);
            tooltip.Show(start.ToString(displayFormat) +" - " + end.ToString(displayFormat), this,
                    mousepoint.X + 10, mousepoint.Y - 10);
        }

        private void RadTrackBar1_MouseUp(object sender, MouseEventArgs e)
        {
            if (tooltip != null)
            {
                tooltip.Hide(this);
            }
        }

        public int LargeTickFrequency { get { return radTrackBar1.LargeTickFrequency; } set { radTrackBar1.LargeTickFrequency = value; } }

        public int SmallTickFrequency { get { return radTrackBar1.SmallTickFrequency; } set { radTrackBar1.SmallTickFrequency = value; } }

        private void CancelButton_Click(object sender, EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Close();
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Close();
        }

        public double RangeStartCorrected { get { return formatValue((int)this.radTrackBar1.Ranges[0].Start); } }
        public double RangeEndCorrected { get { return formatValue((int)this.radTrackBar1.Ranges[0].End); } } 
        public int RangeStart { get { return (int)this.radTrackBar1.Ranges[0].Start; } }
        public int RangeEnd { get { return (int)this.radTrackBar1.Ranges[0].End; } }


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
            this.radTrackBar1 = new Telerik.WinControls.UI.RadTrackBar();
            this.okButton = new GuiTemplates.LinkLabelTemplate();
            this.cancelButton = new GuiTemplates.LinkLabelTemplate();
            ((System.ComponentModel.ISupportInitialize)(this.radTrackBar1)).BeginInit();
            this.SuspendLayout();
            // 
            // radTrackBar1
            // 
            this.radTrackBar1.LabelStyle = Telerik.WinControls.UI.TrackBarLabelStyle.Both;
            this.radTrackBar1.Location = new System.Drawing.Point(12, 12);
            this.radTrackBar1.Size = new System.Drawing.Size(273, 43);
            this.radTrackBar1.TabIndex = 0;
            this.radTrackBar1.TickStyle = Telerik.WinControls.Enumerations.TickStyles.BottomRight;
            this.radTrackBar1.TrackBarMode = Telerik.WinControls.UI.TrackBarRangeMode.Range;
            this.radTrackBar1.Value = ((float)(15));
            // 
            // okButton
            // 
            this.okButton.ActiveLinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(194)))), ((int)(((byte)(41)))), ((int)(((byte)(42)))));
            this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.okButton.AutoSize = true;
            this.okButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.okButton.DisabledLooksLikeLabel = false;
            this.okButton.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(152)))), ((int)(((byte)(212)))));
            this.okButton.Location = new System.Drawing.Point(263, 63);
            this.okButton.Size = new System.Drawing.Size(22, 13);
            this.okButton.TabIndex = 1;
            this.okButton.TabStop = true;
            this.okButton.Text = "OK";
            // 
            // cancelButton
            // 
            this.cancelButton.ActiveLinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(194)))), ((int)(((byte)(41)))), ((int)(((byte)(42)))));
            this.cancelButton.AutoSize = true;
            this.cancelButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.cancelButton.DisabledLooksLikeLabel = false;
            this.cancelButton.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(152)))), ((int)(((byte)(212)))));
            this.cancelButton.Location = new System.Drawing.Point(9, 63);
            this.cancelButton.Size = new System.Drawing.Size(40, 13);
            this.cancelButton.TabIndex = 2;
            this.cancelButton.TabStop = true;
            this.cancelButton.Text = "Cancel";
            // 
            // RangeSelectionDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(297, 85);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.radTrackBar1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Text = "Select Range";
            ((System.ComponentModel.ISupportInitialize)(this.radTrackBar1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}

/*
 * Shows a borderless, topmost splash form with an image and a status line, then runs a timer that
 * drives the start-up sequence. When the form is first shown, a 100 ms timer starts. The first
 * tick raises DoLoadingOfMainForm, and the tick at waitTimeInSeconds × 10 raises ShowMainForm. The
 * form is then hidden for good. The timer runs on the UI thread, so a long loading handler delays
 * the later ticks rather than overlapping them.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace GuiTemplates {
    public class SplashScreenTemplate : System.Windows.Forms.Form {
        private Timer timer = new Timer();
        /// <summary>
        /// Cleared once the main form is shown; after that SetVisibleCore refuses to make the form
        /// visible again.
        /// </summary>
        private bool allowShowDisplay = true;
        private int waitTimeInSeconds;
        /// <summary>
        /// Counts timer ticks, not elapsed time; for example, waitTimeInSeconds = 2 ends at tick
        /// 20, about 2 s after the form is shown.
        /// </summary>
        private int counter;
        public event EventHandler DoLoadingOfMainForm;
        public event EventHandler ShowMainForm;
        private System.ComponentModel.IContainer components;
        private PictureBox splashPicture;
        private Label label;

        public SplashScreenTemplate(Image splashImage, int waitTimeInSeconds = 2, 
                                    PictureBoxSizeMode sizeMode = PictureBoxSizeMode.CenterImage) {
            this.InitializeComponent();
            this.Text = "Starting...";
            this.waitTimeInSeconds = waitTimeInSeconds;
            this.splashPicture.Image = splashImage;
            this.splashPicture.SizeMode = sizeMode;
            this.splashPicture.WaitOnLoad = true;
            this.ShowInTaskbar = false;
            this.label.Text = "";
            Shown += new EventHandler(StartupScreen_Shown);
            this.Visible = false;             this.TopMost = true;
        }

        public string LabelText {
            get {
                return label.Text;
            }
            set {
                label.Text = value;
                // Refresh repaints at once, so new status text appears even while the UI thread is
                // busy in the loading handler.
                this.Refresh();
            }
        }

        protected override void SetVisibleCore(bool value) {
            // While showing is allowed the requested value passes through; afterwards false is
            // always passed, so Show or Visible = true has no effect.
            base.SetVisibleCore(this.allowShowDisplay ? value : this.allowShowDisplay);
        }

        private void StartupScreen_Shown(object sender, EventArgs e) {
            this.Visible = true;
            timer.Interval = 100;
            timer.Tick += new EventHandler(timer_Tick);
            timer.Start();

            Cursor = Cursors.WaitCursor;
        }

        private void timer_Tick(object sender, EventArgs e) {
            counter++;
            // Loading runs on the first tick, so the splash is already painted before the handler
            // blocks the UI thread.
            if(counter == 1) {
                OnDoLoadingOfMainForm(new EventArgs());
            } else if(counter >= waitTimeInSeconds * 10) {
                // Detaching and stopping the timer keeps ShowMainForm from being raised more than
                // once.
                timer.Tick -= new EventHandler(timer_Tick);
                timer.Stop();
                OnShowMainForm(new EventArgs());
                Cursor = Cursors.Default;
                
                this.Visible = false;
                this.allowShowDisplay = false;
                this.timer.Enabled = false;
                this.Invalidate();
                Refresh();
                this.Hide();
            }
            ShowInTaskbar = false;
        }

        private void OnShowMainForm(EventArgs e) {
            if(ShowMainForm != null) {
                ShowMainForm(this, e);
            }
        }

        private void OnDoLoadingOfMainForm(EventArgs e) {
            if(DoLoadingOfMainForm != null) {
                DoLoadingOfMainForm(this, e);
            }
        }

        protected override void Dispose(bool disposing) {
            if(disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.splashPicture = new System.Windows.Forms.PictureBox();
            this.label = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.splashPicture)).BeginInit();
            this.SuspendLayout();
            this.splashPicture.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splashPicture.Location = new System.Drawing.Point(0, 0);
            this.splashPicture.Size = new System.Drawing.Size(304, 282);
            this.splashPicture.TabIndex = 0;
            this.splashPicture.TabStop = false;
            this.label.Font = new System.Drawing.Font("Arial Narrow", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label.Location = new System.Drawing.Point(12, 249);
            this.label.Name = "label";
            this.label.Size = new System.Drawing.Size(280, 33);
            this.label.TabIndex = 2;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(304, 282);
            this.Controls.Add(this.label);
            this.Controls.Add(this.splashPicture);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "SplashScreenTemplate";
            this.TopMost = true;
            ((System.ComponentModel.ISupportInitialize)(this.splashPicture)).EndInit();
            this.ResumeLayout(false);
        }
    }
}

/*
 * Shows a small borderless white popup with a title and a message, and closes it after a delay or
 * when the user clicks it. Clicks on the panel and on both labels all go to OnNotificationClick,
 * which raises NotificationClick and then disposes the form. The timer is started from the Shown
 * handler, so the countdown begins only once the popup is visible, and its tick also ends in exit.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace AutoUpdater
{
    public class SimpleNotificationPopup : Form
    {
        private Timer timer = new Timer();
        public event EventHandler NotificationClick;

        public SimpleNotificationPopup(string title, string message)
        {
            InitializeComponent();
            this.mainPanel.BorderStyle = BorderStyle.FixedSingle;
            // Default lifetime of 10 seconds, which DelayInSeconds can change.
            timer.Interval = 10000;
            timer.Tick += Timer_Tick;
            mainPanel.Cursor = Cursors.Hand;
            mainPanel.Click += MainPanel_Click;
            titleLabel.Text = title;
            messageLabel.Text = message;
            this.Shown += SimpleUpdateNotification_Shown;
        }

        /// <summary>
        /// Whole seconds over the timer's milliseconds: the getter truncates, so an interval of
        /// 1500 ms reads as 1, and setting 3 stores 3000 ms.
        /// </summary>
        public int DelayInSeconds
        {
            get
            {
                return timer.Interval / 1000;
            }
            set
            {
                timer.Interval = value * 1000;
            }
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            exit();
        }

        private void SimpleUpdateNotification_Shown(object sender, EventArgs e)
        {
            timer.Start();
        }
        private void exit()
        {
            // The handler is unhooked and the timer stopped before Dispose, so no later tick runs
            // exit again.
            timer.Tick -= Timer_Tick;
            timer.Stop();
            this.Dispose();
        }

        private void OnNotificationClick()
        {
            // With no subscriber a click is ignored, and the popup stays until the timer fires.
            if (NotificationClick != null)
            {
                NotificationClick(this, new EventArgs());
                exit();
            }
        }

        private void titleLabel_Click(object sender, EventArgs e)
        {
            OnNotificationClick();
        }

        private void updateMessage_Click(object sender, EventArgs e)
        {
            OnNotificationClick();
        }

        private void MainPanel_Click(object sender, EventArgs e)
        {
            OnNotificationClick();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private IContainer components = null;

        Label titleLabel;

        Label messageLabel;

        Panel mainPanel;

        private void InitializeComponent()
        {
            this.titleLabel = new System.Windows.Forms.Label();
            this.messageLabel = new System.Windows.Forms.Label();
            this.mainPanel = new System.Windows.Forms.Panel();
            this.mainPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // titleLabel
            // 
            this.titleLabel.AutoSize = true;
            this.titleLabel.Cursor = System.Windows.Forms.Cursors.Hand;
            this.titleLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.titleLabel.Location = new System.Drawing.Point(12, 9);
            this.titleLabel.Size = new System.Drawing.Size(104, 13);
            this.titleLabel.TabIndex = 0;
            this.titleLabel.Text = "Update Available";
            this.titleLabel.Click += new System.EventHandler(this.titleLabel_Click);
            // 
            // messageLabel
            // 
            this.messageLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.messageLabel.Cursor = System.Windows.Forms.Cursors.Hand;
            this.messageLabel.Location = new System.Drawing.Point(11, 40);
            this.messageLabel.Size = new System.Drawing.Size(290, 34);
            this.messageLabel.TabIndex = 1;
            this.messageLabel.Text = "There is an update available for.\r\nGo to the About perspective or click here for" +
    " more.";
            this.messageLabel.Click += new System.EventHandler(this.updateMessage_Click);
            // 
            // mainPanel
            // 
            this.mainPanel.Controls.Add(this.messageLabel);
            this.mainPanel.Controls.Add(this.titleLabel);
            this.mainPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mainPanel.Location = new System.Drawing.Point(1, 1);
            this.mainPanel.Size = new System.Drawing.Size(313, 82);
            this.mainPanel.TabIndex = 2;
            // 
            // SimpleNotificationPopup
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(315, 84);
            this.Controls.Add(this.mainPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Padding = new System.Windows.Forms.Padding(1);
            this.Text = "SimpleUpdateNotification";
            this.mainPanel.ResumeLayout(false);
            this.mainPanel.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}

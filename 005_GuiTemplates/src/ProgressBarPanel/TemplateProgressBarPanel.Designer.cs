using System.ComponentModel;
using System.Windows.Forms;

namespace GuiTemplates.ProgressBarPanel
{
    partial class TemplateProgressBarPanel
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.borderlessPanel1 = new GuiTemplates.BorderlessPanel();
            this.progressBarTemplate1 = new GuiTemplates.ProgressBarTemplate();
            ((System.ComponentModel.ISupportInitialize)(this.borderlessPanel1)).BeginInit();
            this.borderlessPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.progressBarTemplate1)).BeginInit();
            this.SuspendLayout();
            // 
            // borderlessPanel1
            // 
            this.borderlessPanel1.BackColor = System.Drawing.Color.White;
            this.borderlessPanel1.Controls.Add(this.progressBarTemplate1);
            this.borderlessPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.borderlessPanel1.Location = new System.Drawing.Point(0, 0);
            this.borderlessPanel1.Size = new System.Drawing.Size(225, 11);
            this.borderlessPanel1.TabIndex = 0;
            // 
            // progressBarTemplate1
            // 
            this.progressBarTemplate1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.progressBarTemplate1.Location = new System.Drawing.Point(0, 0);
            this.progressBarTemplate1.Size = new System.Drawing.Size(225, 11);
            this.progressBarTemplate1.TabIndex = 0;
            // 
            // TemplateProgressBarPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.borderlessPanel1);
            this.Size = new System.Drawing.Size(225, 11);
            ((System.ComponentModel.ISupportInitialize)(this.borderlessPanel1)).EndInit();
            this.borderlessPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.progressBarTemplate1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private BorderlessPanel borderlessPanel1;
        private ProgressBarTemplate progressBarTemplate1;
    }
}

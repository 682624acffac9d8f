/*
 * Shows a given text in a small popup placed near the mouse cursor, either as HTML in a WebBrowser
 * or as plain text in a multi-line editor, chosen by isHTML. The text is loaded once at the end of
 * the constructor, on the control's thread. Links clicked in the HTML are handed to the operating
 * system instead of being followed, and the form disposes itself as soon as it loses activation.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Telerik.WinControls.UI;

namespace GuiTemplates
{
    public class DependencyFormTemplate : Form
    {
        private String displayText;

        private System.ComponentModel.IContainer components;
        private RadPanel radPanel1;

        private WebBrowser webBrowser = new WebBrowser();
        private MultiLineTextEditorTemplate textBox = new MultiLineTextEditorTemplate(true);
        private Boolean isHTML = true;

        public DependencyFormTemplate(String text, Boolean isHTML = true)
        {
            InitializeComponent();
            this.ShowInTaskbar = false;
            displayText = text;
            this.isHTML = isHTML;

            radPanel1.PanelElement.PanelBorder.BackColor = TemplateColors.BORDER_DARK;
            radPanel1.PanelElement.PanelBorder.Width = 1;
            radPanel1.Padding = new Padding(2, 2, 2, 2);

            this.Deactivate += new System.EventHandler(this.Dependencies_Deactivate);

            this.BackColor = Color.WhiteSmoke;
            radPanel1.PanelElement.BackColor = Color.WhiteSmoke;
            radPanel1.BackColor = Color.WhiteSmoke;
            // Manual is needed for Location to take effect; it replaces the CenterScreen set in
            // InitializeComponent.
            this.StartPosition = FormStartPosition.Manual;
            // Example: a cursor at (500, 400) puts the form's top-left corner at (400, 300), so
            // the cursor lands inside the form.
            this.Location = new Point(Cursor.Position.X - 100, Cursor.Position.Y - 100);

            if (isHTML)
            {
                radPanel1.Controls.Add(webBrowser);
                webBrowser.Width = 300;
                webBrowser.ScrollBarsEnabled = true;
                webBrowser.AllowWebBrowserDrop = false;
                webBrowser.Navigating += this.dependencies_Navigating;
                webBrowser.Dock = DockStyle.Fill;
            }
            else
            {
                this.radPanel1.Padding = new Padding(12, 30, 5, 5);
                this.textBox.Font = new Font(this.textBox.Font.FontFamily, 10, FontStyle.Regular);
                this.textBox.Width = 300;
                this.textBox.Dock = DockStyle.Fill;
                this.textBox.BackColor = Color.WhiteSmoke;
                this.textBox.TextBoxElement.BackColor = Color.WhiteSmoke;
                this.textBox.TextBoxElement.Border.Width = 0;
                radPanel1.Controls.Add(textBox);
            }

            loadDependencyText();
        }

        /// <summary>
        /// Setting DocumentText navigates to about:blank, so that must go through; any other URL is
        /// cancelled and passed to Process.Start, which opens it with the system's default handler.
        /// </summary>
        private void dependencies_Navigating(object sender, WebBrowserNavigatingEventArgs e)
        {
            if (e.Url.ToString() != "about:blank")
            {
                e.Cancel = true;
                System.Diagnostics.Process.Start(e.Url.ToString());
            }
        }

        private void loadDependencyText()
        {
            // Called from another thread, this marshals onto the control's thread and runs the
            // else branch there.
            if (this.InvokeRequired)
            {
                this.Invoke(new Action(loadDependencyText));
            }
            else
            {
                if (isHTML)
                {
                    webBrowser.DocumentText = displayText;
                }
                else
                {
                    textBox.Text = displayText;
                    // Leaves the caret at the start with nothing selected.
                    textBox.Select(0, 0);
                }
            }
        }

        /// <summary>
        /// Clicking outside the popup deactivates it, and disposing the form closes it.
        /// </summary>
        private void Dependencies_Deactivate(object sender, EventArgs e)
        {
            this.Dispose();
        }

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
            this.radPanel1 = new RadPanel();
            ((System.ComponentModel.ISupportInitialize)(this.radPanel1)).BeginInit();
            this.SuspendLayout();
            // 
            // radPanel1
            // 
            this.radPanel1.Dock = DockStyle.Fill;
            this.radPanel1.Location = new Point(0, 0);
            this.radPanel1.Name = "radPanel1";
            this.radPanel1.Size = new Size(354, 254);
            this.radPanel1.TabIndex = 0;
            // 
            // DependencyForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Padding = new Padding(0, -10, 0, 0);
            this.ClientSize = new Size(500, 500);
            this.Controls.Add(this.radPanel1);
            this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
            this.ControlBox = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DependencyForm";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "";
            ((System.ComponentModel.ISupportInitialize)(this.radPanel1)).EndInit();
            this.ResumeLayout(false);
        }
    }
}

/*
 * Shows a fixed HTML text as an About page: a 200-pixel white strip with the icon docked right,
 * above a light grey area that holds a 400-pixel-wide browser docked right. The constructor builds
 * the layout and loads the HTML once. Link clicks inside the browser are cancelled and handed to
 * the shell instead.
 */
using System;
using System.Windows.Forms;
using Telerik.WinControls.UI;
using System.Diagnostics;

using EnvironmentVariables;
using GuiTemplates.BGSGUIDesign;

namespace GuiTemplates
{
    public class AboutPanelTemplate : BGSMenuPanel
    {
        private WebBrowser aboutText = new WebBrowser();
        private RadLabel diveImage = new RadLabel();
        /// <summary>
        /// Kept in a field so loadAboutText can run without parameters when re-invoked on the UI
        /// thread.
        /// </summary>
        private string htmlContent;

        public AboutPanelTemplate(System.Drawing.Image icon, string content)
            : base()
        {
            
            this.Padding = new Padding(6, 24, 6, 6);
            this.BackColor = TemplateColors.SELECTIONCOLOR;

            #region upper panel of information
            RadPanel upperPanel = new RadPanel();
            RadPanel lowerPanel = new RadPanel();
            upperPanel.BackColor = System.Drawing.Color.White;
            lowerPanel.BackColor = System.Drawing.Color.WhiteSmoke;
            upperPanel.Padding = new Padding(1, 1, 1, 2);
            upperPanel.Height = 200 ;
            upperPanel.Dock = DockStyle.Top;
            lowerPanel.Dock = DockStyle.Fill;
            lowerPanel.PanelElement.PanelBorder.Width = 0;
            upperPanel.PanelElement.PanelBorder.Width = 0;
            this.diveImage.Image = icon;
            this.diveImage.Dock = DockStyle.Right;
            upperPanel.Controls.Add(this.diveImage);
            #endregion

            this.aboutText.Width = 400;
            this.aboutText.ScrollBarsEnabled = false;
            this.aboutText.AllowWebBrowserDrop = false;
            // Must be attached before DocumentText is set so that every later navigation passes
            // through the filter.
            this.aboutText.Navigating += new WebBrowserNavigatingEventHandler(aboutText_Navigating);          
            
            lowerPanel.Padding = new Padding(0, 40, 200, 20);
            this.aboutText.Dock = DockStyle.Right;            

            htmlContent = content;
            loadAboutText();

            lowerPanel.Controls.Add(aboutText);
            
            RadPanel panelAll = new RadPanel();
            panelAll.Padding = new Padding(1);
            panelAll.Dock = DockStyle.Fill;
            // The Fill panel is added before the Top panel, so the 200-px strip docks first and
            // the lower panel takes the rest.
            panelAll.Controls.Add(lowerPanel);
            panelAll.Controls.Add(upperPanel);
            panelAll.PanelElement.PanelBorder.Width = 1;
            panelAll.PanelElement.PanelBorder.ForeColor = TemplateColors.BORDER_DARK;
            this.PanelElement.PanelBorder.Width = 0;
            this.Controls.Add(panelAll);
           
        }   
    
        /// <summary>
        /// Off the UI thread it re-runs itself through Invoke, so DocumentText is always set on the
        /// thread that owns the browser.
        /// </summary>
        private void loadAboutText(){
            if(this.InvokeRequired){                
                this.Invoke(new Action(loadAboutText));
                return;
            }
            aboutText.DocumentText = htmlContent;
        }

        private void aboutText_Navigating(object sender, WebBrowserNavigatingEventArgs e)
        {
            // Setting DocumentText navigates to about:blank, and that is let through. Any other
            // URL, such as a clicked link, is cancelled and opened by the shell's default handler.
            if (!e.Url.ToString().Equals("about:blank"))
            {
                e.Cancel = true;
                Process.Start(e.Url.ToString());
            }
        }

    }
}

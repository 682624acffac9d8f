using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using EnvironmentVariables;
using GuiTemplates;
using GuiTemplates.Properties;

namespace GuiTemplates
{
    #region About Panel construction

    /// <summary>
    /// Subclasses fill in the abstract getters and actions. Several of them are called from this
    /// constructor, before the subclass constructor body runs, so overrides must not depend on
    /// state that body sets.
    /// </summary>
    public abstract class AAboutPerspective : GuiTemplates.BGSGUIDesign.BGSMenuPanel
    {
        /// <summary>
        /// Used in the helpdesk link text and in the release notes window title.
        /// </summary>
        protected string softwareName = string.Empty;
        protected AboutTitleImageBox productImage = new AboutTitleImageBox();
        /// <summary>
        /// Kept in step with productImage.Alignment by TitleImageAlignment. The default Right
        /// matches the image box's own default.
        /// </summary>
        private AboutTitleImageAlignment titelImageAlignment = AboutTitleImageAlignment.Right;
        private LabelLikeTextBox productTitleLabel = new LabelLikeTextBox(Color.White, 300);
        private LinkLabelTemplate productVersionLabel = new LinkLabelTemplate("");
        private LabelLikeTextBox builtVersionLabel = new LabelLikeTextBox(Color.White, 300);
        private Telerik.WinControls.UI.RadLabel expirationDateLabel = new Telerik.WinControls.UI.RadLabel();
        private Telerik.WinControls.UI.RadLabel copyRightLabel = new Telerik.WinControls.UI.RadLabel();
        private LinkLabelTemplate softwareLicenseLink = new LinkLabelTemplate("Software license");
        private LinkLabelTemplate fensatixLink = new LinkLabelTemplate("www.fensatix.com");
        protected Telerik.WinControls.UI.RadLabel citationLabel = new Telerik.WinControls.UI.RadLabel();
        private LinkLabelTemplate dependencyLink = new LinkLabelTemplate("Third party libraries");
        private LinkLabelTemplate renewSubscriptionLink = new LinkLabelTemplate("Renew Subscription");
        private LinkLabelTemplate updateLink = new LinkLabelTemplate("Update now");
        /// <summary>
        /// Set by subclasses. A non-empty releaseNotes makes the version label clickable through
        /// showUpdateLink and lets its click open the notes.
        /// </summary>
        protected string updateURL;
        protected string releaseNotes;
        private LinkLabelTemplate toggleQIPLink = new LinkLabelTemplate("Join");
        private LinkLabelTemplate openManual = new LinkLabelTemplate("User manual");
        private LinkLabelTemplate helpDeskLink;
        private LinkLabelTemplate licenseKeyLink = new LinkLabelTemplate("Activation key");
        private LinkLabelTemplate errorLogsLink = new LinkLabelTemplate("Show error logs");
        private System.Windows.Forms.ToolTip tooltip = new System.Windows.Forms.ToolTip();
        private Telerik.WinControls.UI.RadLabel helpLabel = new Telerik.WinControls.UI.RadLabel();
        private Telerik.WinControls.UI.RadPanel upperPanel = new Telerik.WinControls.UI.RadPanel();
        private Telerik.WinControls.UI.RadPanel lowerPanel = new Telerik.WinControls.UI.RadPanel();
        private FlowLayoutPanel flowPanel = new FlowLayoutPanel();
        /// <summary>
        /// Resolved once in the constructor. SetFocus enables the manual link only while a file
        /// exists at this path.
        /// </summary>
        private string manualPath;

        public Color MainPanelBackgroundColor
        {
            get
            {
                return lowerPanel.BackColor;
            }

            set
            {
                lowerPanel.BackColor = value;
                // These fields are typed LabelLikeTextBox, so the assignment reaches that class's
                // BackColor, which also colours the inner text elements.
                builtVersionLabel.BackColor = value;
                productTitleLabel.BackColor = value;
                flowPanel.BackColor = value;
            }
        }
        /// <summary>
        /// Callable from any thread. Off the UI thread it re-runs itself synchronously through
        /// Invoke, so the Enabled change always happens on the thread that owns the control.
        /// </summary>
        protected void enableUpdateLink(bool enable)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Action<bool>(enableUpdateLink), enable);
                return;
            }
            updateLink.Enabled = enable;
        }

        /// <summary>
        /// Stores the value and forwards it to the image box. The box does not repaint by itself,
        /// so the change shows at its next paint.
        /// </summary>
        public AboutTitleImageAlignment TitleImageAlignment
        {
            get
            {
                return titelImageAlignment;
            }

            set
            {
                titelImageAlignment = value;
                productImage.Alignment = value;
            }
        }

        public Color TitelPanelBackgroundColor
        {
            get
            {
                return upperPanel.BackColor;
            }

            set
            {
                upperPanel.BackColor = value;
            }
        }

        public bool ShowSoftwareTitleLabel
        {
            get
            {
                return productTitleLabel.Visible;
            }

            set
            {
                productTitleLabel.Visible = value;
            }
        }

        public AAboutPerspective(string softwareName, Image cornerIcon)
            : base()
        {
            MainPanelBackgroundColor = Color.White;
            TitelPanelBackgroundColor = Color.White;
            ShowSoftwareTitleLabel = false;
            this.softwareName = softwareName;
            // Built from softwareName, so the field must be assigned first, as on the line above.
            helpDeskLink = new LinkLabelTemplate("Visit "+this.softwareName+" helpdesk");
            helpDeskLink.Visible = false;
            // Virtual call inside the base constructor. An override runs before the subclass
            // constructor body.
            this.manualPath = getUserManualPath();

            this.Padding = new Padding(6, 24, 6, 6);
            this.BackColor = TemplateColors.SELECTIONCOLOR;

            // Stays hidden until a subclass's update check calls showUpdateLink(true).
            updateLink.Visible = false;

            openManual.Click += new System.EventHandler(OpenManual_Click);
            licenseKeyLink.Click += new System.EventHandler(LicenseKeyLink_Click);
            this.productVersionLabel.DisabledLooksLikeLabel = true;
            #region upper panel of information
            upperPanel.BackColor = System.Drawing.Color.White;
            lowerPanel.BackColor = System.Drawing.Color.White;
            upperPanel.Padding = new Padding(1, 00, 0, 0);
            // The strip is 200 px high, the same height the corner icon is resized to below.
            upperPanel.Height = 200 ;
            upperPanel.Dock = DockStyle.Top;
            lowerPanel.Dock = DockStyle.Fill;
            lowerPanel.PanelElement.PanelBorder.Width = 0;
            upperPanel.PanelElement.PanelBorder.Width = 0;
            this.productImage.Image = cornerIcon.Resize(height: 200);
            this.productImage.Dock = DockStyle.Fill;
            upperPanel.Controls.Add(this.productImage);
            # endregion
            helpLabel.Image = Properties.Resources.gen_questionmark.ToBitmap();
            // Absolute position inside the right-hand column. Its click handler calls the same
            // help routine as the helpdesk link.
            helpLabel.Location = new Point(320, 305);
            helpLabel.Cursor = Cursors.Hand;
            helpLabel.Visible = false;
            helpLabel.Click += new EventHandler(this.HelpLabel_Click);
            // Abstract getters run here, still inside the base constructor.
            this.productTitleLabel.Text = getProductTitleLabel();
            productVersionLabel.Text = getProductVersionLabel();
            builtVersionLabel.Text = getBuiltVersionLabel();

            this.copyRightLabel.Text = "Copyright © Fensatix AG 2013";
            tooltip.UseFading = false;
            // Tooltips stay up for 60000 ms, that is one minute, and appear without fading.
            tooltip.AutoPopDelay = 60000;
            setCitationText();
            // Fixed 400-px width instead of sizing to the text that setCitationText just set.
            this.citationLabel.AutoSize = false;
            this.citationLabel.Width = 400;
            renewSubscriptionLink.Visible = false;

            // Every font reuses the title label's family and only the sizes differ: 22 pt for the
            // title, 8.3 pt for the expiry text, 11 pt for the rest.
            productTitleLabel.Font = new Font(productTitleLabel.Font.FontFamily, 22.0f, FontStyle.Regular);
            productVersionLabel.Font = new Font(productTitleLabel.Font.FontFamily, 11f, FontStyle.Regular);
            builtVersionLabel.Font = new Font(productTitleLabel.Font.FontFamily, 11f, FontStyle.Regular);
            copyRightLabel.Font = new Font(productTitleLabel.Font.FontFamily, 11f, FontStyle.Regular);
            renewSubscriptionLink.Font = new Font(productTitleLabel.Font.FontFamily, 11f, FontStyle.Regular);
            expirationDateLabel.Font = new Font(productTitleLabel.Font.FontFamily, 8.3f, FontStyle.Regular);
            fensatixLink.Font = new Font(productTitleLabel.Font.FontFamily, 11f, FontStyle.Regular);
            softwareLicenseLink.Font = new Font(productTitleLabel.Font.FontFamily, 11f, FontStyle.Regular);
            dependencyLink.Font = new Font(productTitleLabel.Font.FontFamily, 11f, FontStyle.Regular);
            updateLink.Font = new Font(productTitleLabel.Font.FontFamily, 11f, FontStyle.Regular);
            toggleQIPLink.Font = new Font(productTitleLabel.Font.FontFamily, 11f, FontStyle.Regular);
            openManual.Font = new Font(productTitleLabel.Font.FontFamily, 11f, FontStyle.Regular);
            licenseKeyLink.Font = new Font(productTitleLabel.Font.FontFamily, 11f, FontStyle.Regular);
            errorLogsLink.Font = new Font(productTitleLabel.Font.FontFamily, 11f, FontStyle.Regular);
            helpDeskLink.Font = new Font(productTitleLabel.Font.FontFamily, 11f, FontStyle.Regular);

            // Disabled until showUpdateLink finds non-empty releaseNotes. The click handler checks
            // them again.
            productVersionLabel.Enabled = false;
            this.productVersionLabel.Click += new System.EventHandler(this.ProductVersionLabel_Click);

            int spacing = 20;
            int spacingSmall = 10;

            this.productTitleLabel.Margin = new Padding(0);
            this.productVersionLabel.Margin = new Padding(2, 0, 0, 0);
            this.builtVersionLabel.Margin = new Padding(4, 0, 0, 0);
            this.copyRightLabel.Margin = new Padding(3, spacing, 0, 0);
            this.fensatixLink.Margin = new Padding(3, 0, 0, 16);
            this.dependencyLink.Margin = new Padding(3, spacing-2, 0, 0);
            this.citationLabel.Margin = new Padding(7, 0, 0, 0);
            this.softwareLicenseLink.Margin = new Padding(3, 0, 0, 0);

            this.renewSubscriptionLink.Margin = new Padding(3, spacingSmall, 0, 0);
            this.updateLink.Margin = new Padding(3, 0, 0, 0);
            this.openManual.Margin = new Padding(3, 0, 0, 0);
            this.licenseKeyLink.Margin = new Padding(3, spacingSmall, 0, 0);
            this.errorLogsLink.Margin = new Padding(3, spacingSmall, 0, spacing);
            this.helpDeskLink.Margin = new Padding(3, spacingSmall, 0, 0);
            this.toggleQIPLink.Margin = new Padding(3, 0, 0, 0);
            this.expirationDateLabel.Margin = new Padding(2, 0, 0, 0);
            // Initial state only. SetFocus recomputes the visibility and also sets the text.
            expirationDateLabel.Visible = getLicenseExpiration();

            // Right-docked column, 450 px wide and scrollable. It holds the help icon at its fixed
            // position and the flow panel that fills the rest.
            BorderlessPanel panel = new BorderlessPanel();
            panel.Dock = DockStyle.Right;
            panel.Width = 450;
            panel.BackColor = lowerPanel.BackColor;
            panel.AutoScroll = true;
            panel.Controls.Add(this.helpLabel);
            this.flowPanel.Dock = DockStyle.Fill;
            this.flowPanel.Margin = new Padding(0);
            this.flowPanel.AutoSizeMode = AutoSizeMode.GrowOnly;
            this.flowPanel.AutoScroll = true;
            this.flowPanel.BackColor = lowerPanel.BackColor;
            // Top-down without wrapping, so the order of the Add calls below is exactly the
            // vertical order on screen.
            this.flowPanel.FlowDirection = FlowDirection.TopDown;
            this.flowPanel.WrapContents = false;
            this.flowPanel.Controls.Add(this.productTitleLabel);
            this.flowPanel.Controls.Add(this.productVersionLabel);
            this.flowPanel.Controls.Add(this.builtVersionLabel);
            this.flowPanel.Controls.Add(this.softwareLicenseLink);
            this.flowPanel.Controls.Add(this.updateLink);
            this.flowPanel.Controls.Add(this.renewSubscriptionLink);
            this.flowPanel.Controls.Add(this.expirationDateLabel);
            this.flowPanel.Controls.Add(this.copyRightLabel);
            this.flowPanel.Controls.Add(this.fensatixLink);
            this.flowPanel.Controls.Add(this.citationLabel);
            this.flowPanel.Controls.Add(this.dependencyLink);
            this.flowPanel.Controls.Add(this.licenseKeyLink);
            this.flowPanel.Controls.Add(this.errorLogsLink);
            this.flowPanel.Controls.Add(this.openManual);
            panel.Controls.Add(this.flowPanel);


            updateLink.Click += new System.EventHandler(this.UpdateLink_Click);
            softwareLicenseLink.Click += new System.EventHandler(this.SoftwareLicenseLink_Click); ;
            fensatixLink.Click += new System.EventHandler(this.FensatixLink_Click); ;
            errorLogsLink.Click += new System.EventHandler(this.ErrorLogsLink_Click);
            helpDeskLink.Click += new System.EventHandler(this.HelpDeskLink_Click);
            renewSubscriptionLink.Click += new System.EventHandler(this.RenewSubscriptionLink_Click);

            // Top padding 40 leaves a gap under the title strip. Right padding 200 keeps the
            // 450-px column that far from the right edge.
            this.lowerPanel.Padding = new Padding(0,40, 200, 20);

            lowerPanel.Controls.Add(panel);
            dependencyLink.Click += new System.EventHandler(this.dependencyLink_Click);

            Telerik.WinControls.UI.RadPanel panelAll = new Telerik.WinControls.UI.RadPanel();
            panelAll.Padding = new Padding(1);
            panelAll.Dock = DockStyle.Fill;
            // lowerPanel (Fill) is added before upperPanel (Top). WinForms docks the last-added
            // control first, so the strip takes its 200 px and the lower panel fills what remains.
            panelAll.Controls.Add(lowerPanel);
            panelAll.Controls.Add(upperPanel);
            panelAll.PanelElement.PanelBorder.Width = 1;
            panelAll.PanelElement.PanelBorder.ForeColor = TemplateColors.BORDER_DARK;
            this.PanelElement.PanelBorder.Width = 0;
            this.Controls.Add(panelAll);
            // checkForUpdates runs once the handle exists and again on every SetFocus, so
            // implementations get called more than once.
            this.HandleCreated += new System.EventHandler(this.AboutPanel_HandleCreated);
            // Lifts the help icon above the flow panel, which overlaps it inside the right-hand
            // column.
            this.helpLabel.BringToFront();            
        }

        private void RenewSubscriptionLink_Click(object sender, EventArgs e)
        {
            dealWithPerpetualRenewalClick();
        }

        /// <summary>
        /// Probes "User Manual.pdf" in the startup folder and otherwise returns the parent folder's
        /// path without checking it. For example, with startup …\App\bin the result is
        /// …\App\bin\User Manual.pdf if that file exists, else …\App\User Manual.pdf.
        /// </summary>
        protected virtual string getUserManualPath()
        {            
            DirectoryInfo dir = new DirectoryInfo(FileUtil.getStartupPath());
            string probe = dir.FullName + "\\User Manual.pdf";
            if (!File.Exists(probe))
            {
                probe = dir.Parent.FullName + "\\User Manual.pdf";
            }
            return probe;
        }

        /// <summary>
        /// Read by SetFocus to show or hide the renew-subscription link.
        /// </summary>
        protected abstract bool IsExpiredPerpetual { get; }
        protected abstract void dealWithPerpetualRenewalClick();

        private void HelpDeskLink_Click(object sender, EventArgs e)
        {
            Util.CallHelp();
        }

        private void ErrorLogsLink_Click(object sender, EventArgs e)
        {
            string path = getLogPath();            
            // Explorer is given backslash paths, for example "C:/logs/app" becomes "C:\logs\app".
            path = path.Replace("/", @"\");           
            System.Diagnostics.Process.Start("explorer.exe", path);
        }

        private void LicenseKeyLink_Click(object sender, EventArgs e)
        {
            doLicenseKeyClick();
        }

        /// <summary>
        /// The default shows the key text in a non-modal 400×300 window. Because it uses Show, each
        /// click opens another window.
        /// </summary>
        protected virtual void doLicenseKeyClick()
        {
            new DependencyFormTemplate(getLicenseKey(), false) { Size = new Size(400, 300), Text="License Key" }.Show();
        }

        /// <summary>
        /// Does nothing when releaseNotes is null or empty, even though the label is clickable.
        /// </summary>
        private void ProductVersionLabel_Click(object sender, EventArgs e)
        {
            if (!String.IsNullOrEmpty(releaseNotes))
            {
                new DependencyFormTemplate(releaseNotes, false) { Text = softwareName+" Release Notes" }.Show();
            }
        }

        private void HelpLabel_Click(object sender, EventArgs e)
        {
            Util.CallHelp();
        }

        /// <summary>
        /// Opens the file with its shell-associated application. SetFocus disables the link when
        /// the file is missing.
        /// </summary>
        private void OpenManual_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start(this.manualPath);
        }

        private void AboutPanel_HandleCreated(object sender, EventArgs e)
        {
            checkForUpdates();
        }

        protected abstract string getProductTitleLabel();

        protected abstract string getProductVersionLabel();

        protected abstract string getBuiltVersionLabel();

        protected abstract bool getLicenseExpiration();

        protected abstract string getLicenseKey();

        protected abstract int getLicenseDaysLeft();

        protected abstract string getLogPath();

        protected abstract string getDependenciesText();

        protected abstract void setCitationText();

        /// <summary>
        /// Refreshes the licence and manual state on each call, then repeats the update check.
        /// </summary>
        public override void SetFocus()
        {
            expirationDateLabel.Visible = getLicenseExpiration();
            renewSubscriptionLink.Visible = IsExpiredPerpetual;
            int leftDays = getLicenseDaysLeft();
            // Day count wording: 5 gives "in 5 days", 1 gives "in 1 day", and 0 or any negative
            // count gives "License expired!".
            if (leftDays > 1)
            {
                expirationDateLabel.Text = "License will expire in " + leftDays + " days";
            }
            else if (leftDays == 1)
            {
                expirationDateLabel.Text = "License will expire in " + leftDays + " day";
            }
            else
            {
                expirationDateLabel.Text = "License expired!";
            }

            openManual.Enabled = File.Exists(manualPath);
            checkForUpdates();
        }

        protected abstract void checkForUpdates();

        /// <summary>
        /// Opens a new non-modal window with the subclass's dependency text on each click.
        /// </summary>
        private void dependencyLink_Click(object sender, EventArgs e)
        {
            new DependencyFormTemplate(getDependenciesText(), true) { Text = "Third Party Dependencies" }.Show();
        }

        protected abstract void dealWithUpdateRequest(object sender, Object args);

        /// <summary>
        /// Marshals to the UI thread like enableUpdateLink.
        /// </summary>
        protected void showUpdateLink(bool visible)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Action<bool>(showUpdateLink), visible);
                return;
            }

            updateLink.Visible = visible;
            // Re-evaluated on every call, so releaseNotes should be assigned before calling. A
            // null or empty value keeps the version label disabled.
            productVersionLabel.Enabled = !String.IsNullOrEmpty(releaseNotes);
        }       

        /// <summary>
        /// Hands the address shown on the link to the shell, which opens it with the default
        /// handler.
        /// </summary>
        private void FensatixLink_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start("www.fensatix.com");
        }

        /// <summary>
        /// Opens a fixed licence page address through the shell's default handler.
        /// </summary>
        private void SoftwareLicenseLink_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start("https://fensatix.com/general-software-license");
        }

        /// <summary>
        /// Wired to the update link's Click in the constructor.
        /// </summary>
        protected abstract void UpdateLink_Click(object sender, System.EventArgs e);
    }

    #endregion


    #region AboutTitleImageBox

    /// <summary>
    /// This Control is used in the AboutPanel to display
    /// the Product Logo appropriately.
    /// </summary>
    public class AboutTitleImageBox : Control
    {
        private Image img;
        private AboutTitleImageAlignment alignment = AboutTitleImageAlignment.Right;
        public AboutTitleImageBox()
            : base()
        {
            this.BackColor = System.Drawing.Color.White;
            // A right-aligned logo moves with the width, so a resize repaints the whole control.
            this.ResizeRedraw = true;
        }

        /// <summary>
        /// Changing this does not invalidate the control, so the new position appears on the next
        /// repaint.
        /// </summary>
        public AboutTitleImageAlignment Alignment
        {
            get { return alignment; }
            set { alignment = value; }
        }

        /// <summary>
        /// Delegates to the parameterless constructor first, so the white background and
        /// ResizeRedraw are applied before the image is stored.
        /// </summary>
        public AboutTitleImageBox(Image img)
            : this()
        {
            this.img = img;
        }

        public Image Image
        {
            get { return img; }
            set { this.img = value; }
        }

        /// <summary>
        /// Draws at natural size at the top; with Right alignment the x position is the control's
        /// width minus the image width, also in a partial repaint whose clip is smaller.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (img != null)
                e.Graphics.DrawImage(img, new PointF(alignment == AboutTitleImageAlignment.Left ? (float)0: (float)(ClientSize.Width - img.Width), (float)0));
        }
    }

    #endregion

    #region LabelLikeTextBox

    /// <summary>
    /// A RadTextBox made to look like a label: no border, read-only and auto-sized.
    /// </summary>
    public class LabelLikeTextBox : Telerik.WinControls.UI.RadTextBox
    {
        bool linkMode = false;

        public LabelLikeTextBox(Color backColor, int width)
        {
            this.TextBoxElement.Border.Width = 0;
            this.BackColor = backColor;
            this.Width = width;
            this.ReadOnly = true;
            this.TextBoxElement.AutoSize=true;
            this.AutoSize = true;
        }

        /// <summary>
        /// Hides the inherited BackColor, so it only takes effect through a LabelLikeTextBox-typed
        /// reference. It colours the element, its fill and the inner text item so no part shows a
        /// different colour.
        /// </summary>
        public Color BackColor{
            get
            {
                return TextBoxElement.BackColor;
            }
            set{
                TextBoxElement.BackColor = value;
                TextBoxElement.Fill.BackColor = value;
                TextBoxElement.TextBoxItem.BackColor = value;
            }
        }

        /// <summary>
        /// Toggling reapplies the look right away through updateAppearance.
        /// </summary>
        public bool IsClickable
        {
            get{
                return linkMode;
            }
            set
            {
                linkMode = value;
                updateAppearance();
            }
        }

        private void updateAppearance()
        {
            if (linkMode)
            {
                // new Font(font, style) replaces the whole style, so switching modes drops any
                // bold or italic set earlier.
                this.TextBoxElement.Font = new Font(this.TextBoxElement.Font, FontStyle.Underline);
                this.TextBoxElement.ForeColor = TemplateColors.TELVOTRO_BLUE;
                this.Cursor = Cursors.Hand;
            }
            else
            {
                this.TextBoxElement.Font = new Font(this.TextBoxElement.Font, FontStyle.Regular);
                this.TextBoxElement.ForeColor = Color.Black;
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Reports the base RadTextBox class name so Telerik themes style this subclass the same
        /// way as a plain RadTextBox.
        /// </summary>
        public override string ThemeClassName
        {
            get
            {
                return "Telerik.WinControls.UI.RadTextBox";
            }
            set
            {
                base.ThemeClassName = value;
            }
        }
    }

    #endregion
}

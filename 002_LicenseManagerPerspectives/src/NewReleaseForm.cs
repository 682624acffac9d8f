/*
 * A dialog for recording a new product release: pick a product, a release type, a version, a URL
 * and release notes. The public constructor loads the product tree and any template release, and
 * on first display it asks for an installer under the installer share, taking the version from the
 * file name and building the URL from the file path. Publish runs confirmations and checks and
 * closes with OK only when all pass. The caller then reads the entered values through getRelease.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using GuiTemplates;
using LicenseManager;
using RegistrationDataLayer;
using Telerik.WinControls;
using Telerik.WinControls.UI;

namespace LicenseManager.Perspectives {
	public partial class NewReleaseForm : TELVOTROSmartSizeForm {
        private static Color BORDERCOLOR = Color.FromArgb(196, 199, 182);
        /// <summary>
        /// Root of the installer share, read once from the properties with a fallback path.
        /// Installers must be picked from under this root, and it is the prefix swapped for the
        /// download URL base.
        /// </summary>
        private static String filesFensatixCh = LicenseManagerProperties.getInstance().getInstallerShare("S:\\SW_Dev\\files.example");
        private static Regex VERSION_PERFECTMATCH_REGEX = new Regex(@"^\d+\.\d+\.\d+\.\d+$", RegexOptions.Compiled);
        private static Regex VERSION_REGEX = new Regex(@"^.+_(\d+\.\d+\.\d+\.\d+).*\.exe$", RegexOptions.Compiled);
        private MultiLineTextEditorTemplate releaseNotes = new MultiLineTextEditorTemplate(false);
        /// <summary>
        /// Set while checkStateChanged changes the other radio button, so the event that change
        /// raises is ignored and does not flip the first button back.
        /// </summary>
        private bool suspendCheckSynch = false;

		/// <summary>
		/// Builds the controls shared by every dialog. The release notes editor is created in code
		/// and placed in releaseNotesPanel rather than by the designer.
		/// </summary>
		private NewReleaseForm()
			: base("newRelease") {
			this.InitializeComponent();
            this.releaseNotes.Dock = DockStyle.Fill;
            this.releaseNotesPanel.Controls.Add(this.releaseNotes);
            this.releaseNotes.TextBoxElement.Border.ForeColor = BORDERCOLOR;
            this.releaseNotes.TextBoxElement.BackColor = Color.White;
            this.releaseNotes.AcceptsReturn = true;
            this.releaseNotes.MaxLength = int.MaxValue;
            this.urlTextBox.TextBoxElement.BackColor = Color.White;
            this.urlTextBox.TextBoxElement.BorderColor = BORDERCOLOR;
            this.versionTextBox.TextBoxElement.BackColor = Color.White;
            this.versionTextBox.TextBoxElement.BorderColor = BORDERCOLOR;
            publishButton.Click += PublishButton_Click;
            // Any close that does not go through a successful Publish reports Cancel; only
            // PublishButton_Click sets OK.
            this.DialogResult = DialogResult.Cancel;
            officialReleaseRadioButton.CheckStateChanged += checkStateChanged;
            rdReleaseRadioButton.CheckStateChanged += checkStateChanged;
        }

        /// <summary>
        /// This method makes sure no two check-boxes are checked at the same time
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void checkStateChanged(object sender, EventArgs e) {
            // Example: checking Official sets R&D to unchecked. R&D's own event then fires while
            // the flag is set and returns at once.
            if(!suspendCheckSynch ) {
                suspendCheckSynch = true;
                RadRadioButton other = sender == officialReleaseRadioButton ? rdReleaseRadioButton : officialReleaseRadioButton;
                RadRadioButton current = (RadRadioButton) sender;
                other.IsChecked = !current.IsChecked;
                suspendCheckSynch = false;
            }
        }

        /// <summary>
        /// Fills the product tree with one parent node per product name, plus one child
        /// SoftwareItem per product under it. It selects the child whose ProductID matches
        /// defaultProduct, if any. For each product it also creates a folder named after the
        /// product and its version type if that folder is missing.
        /// </summary>
        private void initializeProductDropDown(Product defaultProduct) {
            LicenseManagerForm.SoftwareItem SWItemFound = null;
            // Any exception ends loading with a message. Nodes added before the failure stay in
            // the tree.
            try {
                Product[] prods = RegDbDAO_LocalCacheWrapper.Instance.getAllProducts();
                Dictionary<String, LicenseManagerForm.ProductTreeNode> ptns = new Dictionary<string, LicenseManagerForm.ProductTreeNode>();
                foreach(Product p in prods) {
                    String replayFolder = LicenseManagerProperties.getInstance().getReplayEmailFolder() + "/" + p.ProductName + " " + p.SoftwareVersionType;
                    if(!Directory.Exists(replayFolder)) {
                        Directory.CreateDirectory(replayFolder);
                    }

                    // Products that share a name get a single parent node, and the nodes appear in
                    // the order the products come back.
                    if(!ptns.ContainsKey(p.ProductName)) {
                        ptns[p.ProductName] = new LicenseManagerForm.ProductTreeNode(p.ProductName);
                        ptns[p.ProductName].Image = IconHandler.getIconFromResourceAsImage(p.ProductName, 20);
                        this.productDropDown.Nodes.Add(ptns[p.ProductName]);
                    }
                    LicenseManagerForm.SoftwareItem si = new LicenseManagerForm.SoftwareItem(p.ProductName, p.SoftwareVersionType, p.DisplayName, p.ProductID, replayFolder, p.ReplyAddress, "REPLY_PASSWORD_PLACEHOLDER", p.ExternelName, p.LatestVersion, p.UpdateURL, p.DefaultDurationInDays);
                    if(defaultProduct != null && p.ProductID.Equals(defaultProduct.ProductID)) {
                        SWItemFound = si;
                    }
                    ptns[p.ProductName].Nodes.Add(si);
                }
            } catch(Exception e) {
                RadMessageBox.Show(this, "The products could not be loaded:\n" + e.Message, "Loading Failed", MessageBoxButtons.OK, RadMessageIcon.Error);
            }
            // Runs even after a load failure, so the box is always a list, and it selects only if
            // a match was seen before any failure.
            this.productDropDown.DropDownStyle = RadDropDownStyle.DropDownList;
            if(SWItemFound != null)
                this.productDropDown.SelectedItem = SWItemFound;            
        }

        /// <summary>
        /// Checks run in order, and a No or Cancel on either question ends the handler with the
        /// form still open. After that come URL reachability and duplicate version, then release
        /// type and product. The first failure shows a message and stops.
        /// </summary>
        private void PublishButton_Click(object sender, EventArgs e) {
            //reset color of associated labels
            this.productTypeLabel.ForeColor = Color.Black;
            this.releaseTypeLabel.ForeColor = Color.Black;

            DialogResult dr = DialogResult.Yes;
            // Any text outside the four-group pattern, empty included, asks for confirmation
            // instead of refusing outright.
            if(String.IsNullOrEmpty(this.versionTextBox.Text) || !VERSION_PERFECTMATCH_REGEX.IsMatch(this.versionTextBox.Text)) {

                dr = RadMessageBox.Show(this, "The specified version number does not follow our usual pattern (xx.xx.xxxxx.xxxxx).\nIs this correct like this?", "Correct Version Number?", MessageBoxButtons.YesNoCancel, RadMessageIcon.Question);
            }
            // An empty version always passes this test, since every string contains the empty
            // string.
            if(dr == DialogResult.Yes && !this.releaseNotes.Text.Contains(this.versionTextBox.Text)) {
                dr = RadMessageBox.Show(this, "The substring '" + this.versionTextBox.Text + "' does not appear in the release notes.\nIs this correct like this?", "Release Notes Updated?", MessageBoxButtons.YesNoCancel, RadMessageIcon.Question);
            }
            if(dr == DialogResult.Yes) {
                if(!this.checkURLIsValid(this.urlTextBox.Text)) {
                    RadMessageBox.Show(this, "The provided URL does not exist or is not reachable", "Missing URL", MessageBoxButtons.OK, RadMessageIcon.Exclamation);
                } else if(this.versionAlreadyExists()) {
                    RadMessageBox.Show(this, "An installer with this version has already been published", "Already Published", MessageBoxButtons.OK, RadMessageIcon.Exclamation);
                } else {
                    String productID = SelectedProductID;
                    if(!this.rdReleaseRadioButton.IsChecked && !this.officialReleaseRadioButton.IsChecked) {
                        releaseTypeLabel.ForeColor = Color.Red;
                        RadMessageBox.Show(this, "No release type specified!", "Missing Input", MessageBoxButtons.OK, RadMessageIcon.Exclamation);

                    } else if(String.IsNullOrEmpty(productID)) {
                        productTypeLabel.ForeColor = Color.Red;
                        RadMessageBox.Show(this, "No Product Selected!", "Missing Input", MessageBoxButtons.OK, RadMessageIcon.Exclamation);
                    } else {
                        this.DialogResult = DialogResult.OK;
                        this.Close();
                    }
                }
            }
        }

        private bool versionAlreadyExists() {
            ProductRelease[] releases = RegDbDAO_LocalCacheWrapper.Instance.getAllReleases(SelectedProductID);
            foreach(ProductRelease pr in releases) {
                if(pr.VersionNumber.Equals(this.versionTextBox.Text))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Sends a HEAD request and accepts only status 200. Any exception returns false, including
        /// an error status, an unreachable host, or a non-HTTP scheme, where the cast leaves
        /// request null.
        /// </summary>
        private bool checkURLIsValid(String url) {
            try {
                var request = WebRequest.Create(url) as HttpWebRequest;
                request.Method = "HEAD";
                var response = request.GetResponse() as HttpWebResponse;
                HttpStatusCode status = response.StatusCode;
                response.Close();
                return status == HttpStatusCode.OK;
            } catch {
                return false;
            }
        }

        /// <summary>
        /// Null when nothing is selected or when the selection is a product-name parent node rather
        /// than a SoftwareItem.
        /// </summary>
        private String SelectedProductID {
            get {
                return this.productDropDown.SelectedItem != null && this.productDropDown.SelectedItem is LicenseManagerForm.SoftwareItem ? ((LicenseManagerForm.SoftwareItem) this.productDropDown.SelectedItem).id : null;
            }
        }

        /// <summary>
        /// Builds the release from the current inputs, stamped with the current local time. The
        /// product id is null if no SoftwareItem is selected.
        /// </summary>
        public ProductRelease getRelease() {
            String productID = null;
            if(SelectedProductID != null)
                productID = SelectedProductID;
            return new ProductRelease(productID, this.urlTextBox.Text, this.releaseNotes.Text, this.versionTextBox.Text, DateTime.Now, officialReleaseRadioButton.IsChecked, true);
        }

        /// <summary>
        /// Loads the products and template values first. The Shown handler may then replace the
        /// version and URL with values from the chosen installer, while the template release notes
        /// stay.
        /// </summary>
        public NewReleaseForm(Product product, ProductRelease templateRelease)
            : this() {
            this.setReleaseInfo(product, templateRelease);
            this.Shown += NewReleaseForm_Shown;
        }

        private void NewReleaseForm_Shown(object sender, EventArgs e) {
            String installerPath = null;
            String productFolderName = SelectedProductID;
            // Without a selected product the dialog is keyed by a fixed name instead of a product
            // id.
            productFolderName = productFolderName == null ? "BROWSE_INSTALLER" : productFolderName;
            OpenFileDialog dialog = SmartFileDialog.getOpenFileDialog(productFolderName); //Create the dialog using the default location
            dialog.Filter = "Installer (*.exe)|*.exe";

            String initialDirectory = dialog.InitialDirectory;
            // If the share is reachable, start browsing in it unless the remembered directory
            // already lies under it.
            if(Directory.Exists(filesFensatixCh)) {
                if (initialDirectory == null || !initialDirectory.StartsWith(filesFensatixCh)) {
                    dialog.InitialDirectory = filesFensatixCh;
                }
            }
                
            DialogResult dr = DialogResult.OK;
            // Repeats the file dialog while the user answers Retry to a path outside the share.
            // Cancel on either dialog leaves installerPath null and the fields unchanged.
            do {
                dr = dialog.ShowDialog(this);
                if (dr == DialogResult.OK) {
                    if (dialog.FileName.StartsWith(filesFensatixCh)) {
                        installerPath = dialog.FileName;
                    } else {
                        dr = RadMessageBox.Show(this, "Selected installer MUST be on " + filesFensatixCh + "!", "Invalid Path", MessageBoxButtons.RetryCancel, RadMessageIcon.Exclamation);
                    }
                }
            } while (dr == DialogResult.Retry);

            if(installerPath != null) {
                String version = parseVersionNumber(installerPath);

                if (version != null) {
                    // A file name without a recognizable version clears the version box instead of
                    // keeping the template value.
                    this.versionTextBox.Text = version;
                } else {
                    this.versionTextBox.Text = "";
                }
                
                // Example: with the share root replaced by the URL base, the file
                // "tool\setup_1.2.3.4.exe" under the share becomes the URL base followed by
                // "/tool/setup_1.2.3.4.exe", with backslashes turned into slashes.
                this.urlTextBox.Text = installerPath.Replace(filesFensatixCh, LicenseManagerProperties.getInstance().getInstallerURL("http://files.example")).Replace("\\", "/");
            }
            // The handler detaches itself, so the installer prompt appears only the first time the
            // form is shown.
            this.Shown -= NewReleaseForm_Shown;
        }

        private String parseVersionNumber(String installerPath) {
            // Only the file name is matched, so underscores or version-like text in folder names
            // do not affect the result.
            String fName = new FileInfo(installerPath).Name;
            Match m = VERSION_REGEX.Match(fName);
            if (m != null && m.Success) {
                return m.Groups[1].Value;
            } else {
                return null;
            }
        }

        /// <summary>
        /// Called once from the public constructor. A null template leaves the version, URL and
        /// notes boxes at their designer defaults.
        /// </summary>
        private void setReleaseInfo(Product product, ProductRelease template) {
            this.initializeProductDropDown(product);
            if(template != null) {
                this.versionTextBox.Text = template.VersionNumber;
                this.urlTextBox.Text = template.UpdateURL;
                this.releaseNotes.Text = template.ReleaseNotes;
            }
        }
	}
}

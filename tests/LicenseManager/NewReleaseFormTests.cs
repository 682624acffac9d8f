/*
 * The tests cover the new-release dialog of the licence manager. A static constructor builds, once
 * per run, a temp share with installer files and a registration data file with two products and
 * one release. It points the shared properties at these and keeps a locally served URL that the
 * publish check accepts. Open shows the form while Gui.Answer handles the installer picker and
 * message boxes, and Run presses publish the same way, collecting box captions. Tests find
 * controls by name, fill them, and compare captions, field text, label colours and the release the
 * form returns.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using GuiTemplates;
using LicenseManager;
using LicenseManager.Perspectives;
using RegistrationDataLayer;
using Telerik.WinControls.UI;
using Xunit;

namespace Tests.LicenseManager
{
    public class NewReleaseFormTests
    {
        private static readonly string Root = Path.Combine(Path.GetTempPath(), "NewReleaseFormTests");
        private static readonly string Share = Path.Combine(Root, "share");
        /// <summary>
        /// A served address that publish accepts; tests make a failing one by replacing "file" with
        /// "missing".
        /// </summary>
        private static readonly string OkUrl;

        static NewReleaseFormTests()
        {
            // share/Prod holds an installer with a version in its name and one without, and
            // "other" holds one outside the share.
            Directory.CreateDirectory(Path.Combine(Share, "Prod"));
            Directory.CreateDirectory(Path.Combine(Root, "other"));
            foreach (string f in new[] { "share/Prod/App_1.2.3.4.exe", "share/Prod/App.exe", "other/App_5.6.7.8.exe" })
            {
                File.WriteAllText(Path.Combine(Root, f), "");
            }
            RegDbDAO_LocalCacheWrapper.DataFile = Path.Combine(Root, "registration.tsv");
            File.WriteAllLines(RegDbDAO_LocalCacheWrapper.DataFile, new[] {
                "product\tP1\tProd\tPro\tProd Pro\tr@localhost\tProd\t1.0.0.0\thttp://localhost/\t365",
                "product\tP2\tProd\tGUI_DEMO\tProd Demo\tr@localhost\tProd\t1.0.0.0\thttp://localhost/\t30",
                "release\tP1\t1.0.0.0\t2024-01-01\tTrue\tTrue\thttp://localhost/\t1.0.0.0 first" });
            // These are properties of a singleton instance, so every test in the class sees the
            // same share and reply folder.
            LicenseManagerProperties.getInstance().InstallerShare = Share;
            LicenseManagerProperties.getInstance().ReplyEmailFolder = Path.Combine(Root, "replies");

            OkUrl = Gui.Serve(new byte[0]) + "file";
        }

        private static T Get<T>(Form form, string name) where T : Control
        {
            // Find searches all descendants by control name. Indexing [0] throws when no control
            // has that name.
            return (T)form.Controls.Find(name, true)[0];
        }

        private static TextBox Notes(Form form)
        {
            // The release notes are edited in a plain TextBox, the first child of the notes panel.
            return (TextBox)Get<RadPanel>(form, "releaseNotesPanel").Controls[0];
        }

        /// <summary>
        /// Gui.Answer with the installer picker given the installer (cancelled when null), Yes by default.
        /// </summary>
        private static List<string> Run(Action act, string installer = null, DialogResult answer = DialogResult.Yes)
        {
            return Gui.Answer(act, answer, installer);
        }

        private static NewReleaseForm Open(Product product, ProductRelease template, string installer = null, List<string> captions = null)
        {
            // The form is shown inside Run because showing it can raise the installer picker.
            // Boxes raised then are answered Cancel, and their captions are added to captions when
            // a list is given.
            NewReleaseForm form = new NewReleaseForm(product, template);
            List<string> shown = Run(() =>
            {
                form.Show();
                Application.DoEvents();
            }, installer, DialogResult.Cancel);
            captions?.AddRange(shown);
            return form;
        }

        [Fact]
        public void Publish_GroupsProducts_PreselectsAndReturnsTheEnteredRelease()
        {
            Product p1 = RegDbDAO_LocalCacheWrapper.Instance.getAllProducts().First(p => p.ProductID == "P1");
            ProductRelease template = new ProductRelease("P1", "http://localhost/t.exe", "template notes", "1.0.0.0", DateTime.Now, true, true);
            using (NewReleaseForm form = Open(p1, template))
            {
                TemplateDropDownTreeBox products = Get<TemplateDropDownTreeBox>(form, "productDropDown");
                // Both products sit under one "Prod" group node, in the order of the data file.
                RadTreeNode group = Assert.Single(products.Nodes);
                Assert.Equal("Prod", group.Text);
                Assert.Equal(new[] { "Prod Pro", "Prod Demo" }, group.Nodes.Select(n => n.Text));
                // The product passed to the form is preselected, and the template fills version,
                // URL and notes.
                Assert.Same(group.Nodes[0], products.SelectedItem);
                Assert.Equal("1.0.0.0", Get<RadTextBoxControl>(form, "versionTextBox").Text);
                Assert.Equal("http://localhost/t.exe", Get<RadTextBoxControl>(form, "urlTextBox").Text);
                Assert.Equal("template notes", Notes(form).Text);

                Get<RadTextBoxControl>(form, "versionTextBox").Text = "1.1.0.0";
                Get<RadTextBoxControl>(form, "urlTextBox").Text = OkUrl;
                Notes(form).Text = "1.1.0.0: fixes";
                Get<RadRadioButton>(form, "officialReleaseRadioButton").PerformClick();
                List<string> boxes = Run(() => Get<RadButton>(form, "publishButton").PerformClick());

                // The input passes every check, so no message box appears and the dialog closes
                // with OK.
                Assert.Empty(boxes);
                Assert.Equal(DialogResult.OK, form.DialogResult);
                // The form is hidden, not disposed, so getRelease can still be read inside the
                // using block.
                Assert.False(form.Visible);
                ProductRelease r = form.getRelease();
                Assert.Equal(new object[] { "P1", "1.1.0.0", OkUrl, "1.1.0.0: fixes", true },
                    new object[] { r.ProductID, r.VersionNumber, r.UpdateURL, r.ReleaseNotes, r.IsOfficial });
            }
        }

        [Theory]
        [InlineData("share/Prod/App_1.2.3.4.exe", "", "1.2.3.4", "http://files.example/Prod/App_1.2.3.4.exe")]
        [InlineData("share/Prod/App.exe", "", "", "http://files.example/Prod/App.exe")]
        [InlineData("other/App_5.6.7.8.exe", "Invalid Path", "9.9.9.9", "http://localhost/t.exe")]
        public void InstallerPicker_ReadsVersionAndUrl_RefusesFilesOutsideTheShare(string file, string box, string version, string url)
        {
            ProductRelease template = new ProductRelease("P1", "http://localhost/t.exe", "", "9.9.9.9", DateTime.Now, true, true);
            List<string> captions = new List<string>();
            // With no product, the installer chosen in the picker decides the version and URL. A
            // file outside the share raises "Invalid Path" and keeps the template's values.
            using (NewReleaseForm form = Open(null, template, Path.Combine(Root, file), captions))
            {
                Assert.Equal(box, string.Join("|", captions));
                Assert.Equal(version, Get<RadTextBoxControl>(form, "versionTextBox").Text);
                Assert.Equal(url, Get<RadTextBoxControl>(form, "urlTextBox").Text);
            }
        }

        [Fact]
        public void InstallerPicker_FillsTheUrlFromTheSetting_AndPublishes()
        {
            // The base URL points at a served path so the built address passes the URL check. The
            // finally block resets it because the properties instance is shared by every test.
            LicenseManagerProperties.getInstance().InstallerURL = Gui.Serve(new byte[0], "/Prod/App_1.2.3.4.exe");
            Product p1 = RegDbDAO_LocalCacheWrapper.Instance.getAllProducts().First(p => p.ProductID == "P1");
            ProductRelease template = new ProductRelease("P1", "http://localhost/t.exe", "1.2.3.4 notes", "1.0.0.0", DateTime.Now, true, true);
            try
            {
                using (NewReleaseForm form = Open(p1, template, Path.Combine(Share, "Prod/App_1.2.3.4.exe")))
                {
                    Get<RadRadioButton>(form, "officialReleaseRadioButton").PerformClick();
                    Assert.Empty(Run(() => Get<RadButton>(form, "publishButton").PerformClick()));
                    // The URL is the setting followed by the installer's path relative to the
                    // share.
                    Assert.Equal(LicenseManagerProperties.getInstance().InstallerURL + "Prod/App_1.2.3.4.exe", form.getRelease().UpdateURL);
                }
            }
            finally
            {
                LicenseManagerProperties.getInstance().InstallerURL = null;
            }
        }

        // Each row fails one check; the message boxes expected are those of the checks up to it, in order.
        [Theory]
        [InlineData("1.1", "", false, false, false, DialogResult.No, "Correct Version Number?", null)]
        [InlineData("1.1", "", false, false, false, DialogResult.Yes, "Correct Version Number?|Release Notes Updated?|Missing URL", null)]
        [InlineData("1.1.0.0", "notes", false, false, false, DialogResult.Yes, "Release Notes Updated?|Missing URL", null)]
        [InlineData("1.1.0.0", "1.1.0.0", false, true, true, DialogResult.Yes, "Missing URL", null)]
        [InlineData("1.0.0.0", "1.0.0.0", true, true, true, DialogResult.Yes, "Already Published", null)]
        [InlineData("1.1.0.0", "1.1.0.0", true, false, true, DialogResult.Yes, "Missing Input", "releaseTypeLabel")]
        [InlineData("1.1.0.0", "1.1.0.0", true, true, false, DialogResult.Yes, "Missing Input", "productTypeLabel")]
        public void Publish_ChecksInOrder_AndKeepsTheDialogOpen(string version, string notes, bool urlOk, bool typeSet, bool productSet, DialogResult answer, string expected, string redLabel)
        {
            Product p1 = RegDbDAO_LocalCacheWrapper.Instance.getAllProducts().First(p => p.ProductID == "P1");
            using (NewReleaseForm form = Open(productSet ? p1 : null, null))
            {
                Get<RadTextBoxControl>(form, "versionTextBox").Text = version;
                // A URL with "missing" in place of "file" fails the URL check; OkUrl passes it.
                Get<RadTextBoxControl>(form, "urlTextBox").Text = urlOk ? OkUrl : OkUrl.Replace("file", "missing");
                Notes(form).Text = notes;
                // Only the R&D button is set, so the release type is either R&D or unset.
                Get<RadRadioButton>(form, "rdReleaseRadioButton").IsChecked = typeSet;
                // Trace: "1.1" is not a four-part version, so the first box is asked and No stops
                // publishing. Yes continues to the notes check, which asks whenever the notes do
                // not contain the version. After that comes the URL check, and a version already
                // released gives "Already Published". A missing type or product turns its label
                // red.
                List<string> boxes = Run(() => Get<RadButton>(form, "publishButton").PerformClick(), null, answer);

                Assert.Equal(expected, string.Join("|", boxes));
                Assert.NotEqual(DialogResult.OK, form.DialogResult);
                Assert.True(form.Visible);
                // Only the label of the missing input turns red; every other one stays black.
                foreach (string label in new[] { "releaseTypeLabel", "productTypeLabel" })
                {
                    Assert.Equal(label == redLabel ? Color.Red : Color.Black, Get<RadLabel>(form, label).ForeColor);
                }
            }
        }

        [Fact]
        public void ReleaseTypes_StayExclusive()
        {
            using (NewReleaseForm form = Open(null, null))
            {
                RadRadioButton official = Get<RadRadioButton>(form, "officialReleaseRadioButton");
                RadRadioButton rd = Get<RadRadioButton>(form, "rdReleaseRadioButton");
                official.PerformClick();
                Assert.Equal(new[] { true, false }, new[] { official.IsChecked, rd.IsChecked });
                // Unchecking one button checks the other, so exactly one release type stays
                // selected.
                official.IsChecked = false;
                Assert.Equal(new[] { false, true }, new[] { official.IsChecked, rd.IsChecked });
                rd.IsChecked = false;
                Assert.Equal(new[] { true, false }, new[] { official.IsChecked, rd.IsChecked });
            }
        }
    }
}

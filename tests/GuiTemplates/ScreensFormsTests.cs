/*
 * The tests exercise the generic wizard form, a deinstallation form, an experiment settings form
 * and the size-remembering form. Each test shows its form, pumps the message loop with
 * Application.DoEvents and clicks links. It then checks what the pages recorded, which files
 * survived on disk, or what size came back. Step pages append their title to the shared Order's
 * Steps list each time the wizard leaves them forwards, so that list traces the navigation. The
 * store path and Deinstallation.Root are static and shared, so the class sits in an xUnit
 * collection, whose tests do not run in parallel with each other.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using EnvironmentVariables;
using GuiTemplates;
using GuiTemplates.TELVOTROWizard;
using Telerik.WinControls.UI;
using Xunit;
using static Tests.GuiTemplates.ScreensDialogsTests;

namespace Tests.GuiTemplates
{
    /// <summary>The wizard, the deinstallation and settings forms and the size memory they share.</summary>
    [Collection("GuiTemplatesScreens")]
    public class ScreensFormsTests
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so the store path is reset to the shared
        /// temp file before each test creates its forms.
        /// </summary>
        public ScreensFormsTests()
        {
            TELVOTROSmartSizeForm.setSmartFormDBPath(Path.Combine(Path.GetTempPath(), "ScreensFormsTests-forms.dat"));
        }

        /// <summary>
        /// The wizard's result object. A null Name makes every Step refuse to go on, and Steps
        /// collects page titles in the order the pages were passed forwards.
        /// </summary>
        public class Order
        {
            public string Name;
            public List<string> Steps = new List<string>();
        }

        /// <summary>A step that records itself in the order; it refuses to go on without a name.</summary>
        private class Step : AWizardPage<Order>
        {
            private readonly string name;
            /// <summary>
            /// Each test tunes these per page with an object initialiser. The defaults give a page
            /// that shows in the editions tested, offers no skip-to-finish and is never skipped.
            /// </summary>
            public SoftwareVersionType Minimum = SoftwareVersionType.Undefined;
            public SkipToFinishMode SkipMode = SkipToFinishMode.NONE;
            public Func<Order, bool> Skip = o => false;

            public Step(string name)
            {
                this.name = name;
            }

            public override SoftwareVersionType MinimumSoftwareVersion { get { return Minimum; } }

            /// <summary>
            /// Returning false keeps the wizard on this page, and the title is appended only on
            /// success, so a refused click leaves no trace in Steps.
            /// </summary>
            public override bool OnNextClick(bool finishing, bool userClick)
            {
                if (result.Name == null)
                    return false;
                result.Steps.Add(name);
                return true;
            }

            /// <summary>
            /// The predicate gets the current result, so whether a page is skipped can depend on
            /// data entered on earlier pages.
            /// </summary>
            public override bool skipThisPage(NavigationType navigationType) { return Skip(result); }

            public override SkipToFinishMode getSkipToFinishMode() { return SkipMode; }

            /// <summary>
            /// Title() reads this text back to tell which page the wizard is showing.
            /// </summary>
            public override string getTitelText() { return name; }
        }

        /// <summary>
        /// Showing the form and pumping messages lets the wizard display its first page before the
        /// caller asserts on it.
        /// </summary>
        private static TELVOTROWizardForm<Order> Wizard(Order order, SoftwareVersionType edition, params Step[] steps)
        {
            TELVOTROWizardForm<Order> wizard = new TELVOTROWizardForm<Order>(steps, "Order", order, edition);
            wizard.Show();
            Application.DoEvents();
            return wizard;
        }

        private static string Title(Form wizard)
        {
            // Single throws unless the wizard holds exactly one label, so adding a second label
            // would break every wizard test.
            return Gui.All<RadLabel>(wizard).Single().Text;
        }

        [Fact]
        public void WizardStepsThroughItsPagesAndFinishesOnTheLast()
        {
            Order order = new Order();
            TELVOTROWizardForm<Order> wizard = Wizard(order, SoftwareVersionType.NONE, new Step("name"), new Step("options"), new Step("summary"));
            Click(Link(wizard, "Next"));
            Assert.Equal("name", Title(wizard)); // no name yet: the page refuses
            order.Name = "alice";
            Click(Link(wizard, "Next"));
            Click(Link(wizard, "Previous"));
            Assert.Equal("name", Title(wizard));
            Click(Link(wizard, "Next"));
            Click(Link(wizard, "Next"));
            Assert.Equal("summary", Title(wizard));
            Click(Link(wizard, "Finish"));
            Assert.Equal(DialogResult.OK, wizard.DialogResult);
            Assert.True(wizard.IsDisposed);
            // Trace: the first Next is refused and adds nothing. Next then adds "name", Previous
            // adds nothing, and Next adds "name" again. The next Next adds "options" and Finish
            // adds "summary".
            Assert.Equal(new[] { "name", "name", "options", "summary" }, order.Steps);
        }

        [Theory]
        [InlineData(SoftwareVersionType.NONE, "name,summary")]
        [InlineData(SoftwareVersionType.Pro, "name,pro,summary")]
        public void WizardShowsOnlyThePagesOfItsEdition(SoftwareVersionType edition, string steps)
        {
            Order order = new Order { Name = "alice" };
            TELVOTROWizardForm<Order> wizard = Wizard(order, edition, new Step("name"), new Step("pro") { Minimum = SoftwareVersionType.Pro }, new Step("summary"));
            // A loop is used because the number of pages before the summary depends on the
            // edition.
            while (Title(wizard) != "summary")
                Click(Link(wizard, "Next"));
            Click(Link(wizard, "Finish"));
            // In NONE the page needing Pro is left out, so its OnNextClick never runs and "pro" is
            // missing from the list.
            Assert.Equal(steps, string.Join(",", order.Steps));
        }

        [Fact]
        public void WizardPassesASkippedPageWithoutShowingIt()
        {
            Order order = new Order { Name = "skip" };
            // Name "skip" makes the options predicate true, so that page is passed over going
            // forwards and backwards.
            TELVOTROWizardForm<Order> wizard = Wizard(order, SoftwareVersionType.NONE, new Step("name"), new Step("options") { Skip = o => o.Name == "skip" }, new Step("summary"));
            Click(Link(wizard, "Next"));
            Assert.Equal("summary", Title(wizard));
            Click(Link(wizard, "Previous"));
            Assert.Equal("name", Title(wizard));
        }

        [Theory]
        [InlineData(SkipToFinishMode.TOLASTPAGE, "Skip to Last", "name,options")]
        [InlineData(SkipToFinishMode.FINISHANDCLOSE, "Finish", "name,options,summary")]
        public void WizardSkipModes(SkipToFinishMode mode, string link, string steps)
        {
            Order order = new Order { Name = "alice" };
            TELVOTROWizardForm<Order> wizard = Wizard(order, SoftwareVersionType.NONE, new Step("name") { SkipMode = mode }, new Step("options"), new Step("summary"));
            // The link offered depends on the skip mode of the current page, here the first one.
            Click(Link(wizard, link));
            // With TOLASTPAGE, name and options are passed and recorded and the wizard stays open
            // on summary. With FINISHANDCLOSE, summary also runs and the wizard closes.
            Assert.Equal(steps, string.Join(",", order.Steps));
            Assert.Equal(mode == SkipToFinishMode.FINISHANDCLOSE, wizard.IsDisposed);
            if (!wizard.IsDisposed)
                Assert.Equal("summary", Title(wizard));
        }

        [Fact]
        public void WizardPageFillsThePageArea()
        {
            Step step = new Step("name");
            TELVOTROWizardForm<Order> wizard = Wizard(new Order(), SoftwareVersionType.NONE, step);
            // The page must be sized to its container's client area, not to its own designed size.
            Assert.Equal(step.Parent.ClientSize, step.Size);
            wizard.Close();
        }

        /// <summary>
        /// The content tree is a "Demo" root holding Install (with a Plugins child), Data, and a
        /// Logs node that matches only *.log.
        /// </summary>
        private class Deinstallation : ADeinstallationForm
        {
            /// <summary>
            /// The field is static so the test can set it before the form exists;
            /// initializeContentList builds every node path from it.
            /// </summary>
            public static string Root;

            protected override RadTreeNode initializeContentList()
            {
                StructureNode product = new StructureNode("Demo");
                RemoveableFolderNode install = new RemoveableFolderNode(Path.Combine(Root, "Install"));
                install.Nodes.Add(new RemoveableFolderNode(Path.Combine(Root, "Install", "Plugins")));
                product.Nodes.Add(install);
                product.Nodes.Add(new RemoveableFolderNode(Path.Combine(Root, "Data"), "Data"));
                product.Nodes.Add(new SpecialContentNode(Path.Combine(Root, "Logs"), "Log files", "*.log"));
                return product;
            }

            protected override Image getLargeSoftwareLogo() { return new Bitmap(8, 8); }

            protected override string getSoftwareName() { return "Demo"; }

            protected override Icon getApplicationFormIcon() { return SystemIcons.Application; }
        }

        [Fact]
        public void DeinstallationRemovesTheTickedFoldersAndOnlyTheMatchingFiles()
        {
            // A GUID-named folder keeps runs from colliding with each other or with files left by
            // an earlier run.
            string root = Deinstallation.Root = Path.Combine(Path.GetTempPath(), "ScreensDeinstall-" + Guid.NewGuid());
            // Logs/Old/b.log shows that the pattern reaches subfolders, and Logs/keep.txt shows
            // that non-matching files stay.
            foreach (string f in new[] { "Install/App.exe", "Install/Plugins/P.dll", "Data/D.db", "Logs/a.log", "Logs/Old/b.log", "Logs/keep.txt" })
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(root, f)));
                File.WriteAllText(Path.Combine(root, f), f);
            }
            Deinstallation form = new Deinstallation();
            form.Show();
            Application.DoEvents();
            Assert.Equal("Deinstalling Demo", form.Text);
            // The tree is found as a WinForms TreeView. Children are indexed in insertion order: 0
            // is Install and 2 is Logs, while Data at 1 stays unticked.
            TreeNode product = Gui.All<TreeView>(form).Single().Nodes[0];
            product.Nodes[0].Checked = true;
            product.Nodes[2].Checked = true;
            Click(Link(form, "Remove Selected"));
            Assert.True(form.IsDisposed);
            // Install goes with its Plugins child, Data is untouched, and Logs keeps only
            // keep.txt.
            Assert.Equal(new[] { "Data/D.db", "Logs/keep.txt" },
                Directory.GetFiles(root, "*", SearchOption.AllDirectories).Select(f => f.Substring(root.Length + 1)).OrderBy(f => f));
            // The emptied Logs/Old folder is removed too, so only Data and Logs remain as
            // directories.
            Assert.Equal(new[] { "Data", "Logs" }, Directory.GetDirectories(root, "*", SearchOption.AllDirectories).Select(Path.GetFileName).OrderBy(f => f));
            Directory.Delete(root, true);
        }

        private class Settings : AExperimentSettingsForm
        {
            /// <summary>
            /// Counts confirm clicks so the test can show that they reach this override.
            /// </summary>
            public int Confirmed;

            public Settings() : base(SystemIcons.Application)
            {
                pageView.Pages.Add(new RadPageViewPage { Text = "General" });
                pageView.Pages.Add(new RadPageViewPage { Text = "Advanced" });
            }

            /// <summary>
            /// Overriding the handler means Confirm only counts, so the dialog stays open until
            /// Cancel closes it.
            /// </summary>
            protected override void ConfirmLink_Click(object sender, EventArgs e) { Confirmed++; }

            public override void clear() { }
        }

        [Fact]
        public void SettingsShowsItsPagesConfirmGoesToTheCallerCancelCancels()
        {
            Settings form = new Settings();
            // The lambda's clicks run while the settings dialog is open, and result holds the
            // dialog result that Dialog returns.
            DialogResult result = Dialog(form, () =>
            {
                // The pages appear as tab pages of a single TabControl, in the order the
                // constructor added them.
                Assert.Equal(new[] { "General", "Advanced" }, Gui.All<TabControl>(form).Single().TabPages.Cast<TabPage>().Select(p => p.Text));
                Click(Link(form, "Confirm"));
                Click(Link(form, "Cancel"));
            });
            Assert.Equal(1, form.Confirmed);
            Assert.Equal(DialogResult.Cancel, result);
        }

        [Fact]
        public void SmartSizeFormOpensAgainAtTheSizeItWasClosedAt()
        {
            // A fresh store file keeps the saved size from mixing with sizes from other tests.
            string store = Path.Combine(Path.GetTempPath(), "ScreensSmartSize-" + Guid.NewGuid() + ".dat");
            TELVOTROSmartSizeForm.setSmartFormDBPath(store);
            TELVOTROSmartSizeForm first = new TELVOTROSmartSizeForm("SIZE_TEST");
            first.Show();
            // The size is changed after Show, so what gets stored must be the size at close, not
            // the initial one.
            first.ClientSize = new Size(432, 321);
            first.Close();
            TELVOTROSmartSizeForm.setSmartFormDBPath(store); // read back from the file
            TELVOTROSmartSizeForm second = new TELVOTROSmartSizeForm("SIZE_TEST");
            second.Show();
            // The second form has the same key, "SIZE_TEST", so it must come back at the 432×321
            // size stored by the first.
            Assert.Equal(new Size(432, 321), second.ClientSize);
            second.Close();
            File.Delete(store);
        }
    }
}

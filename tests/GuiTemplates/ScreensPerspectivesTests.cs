/*
 * The tests build the perspective controls of a main window: a menu panel set, an about
 * perspective and its title image box, a database page panel and a versioned page view. Host
 * places each control in a shown 900×600 form, and each test disposes that form at the end. The
 * Page and UnsavedPage helpers expose the leave veto (LoosingFocus) and the edition threshold as
 * plain fields, so tests can flip them between actions. Edition filtering relies on the order of
 * the SoftwareVersionType values.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using EnvironmentVariables;
using GuiTemplates;
using GuiTemplates.BGSGUIDesign;
using GuiTemplates.VersionedViews;
using Telerik.WinControls.UI;
using Xunit;

namespace Tests.GuiTemplates
{
    /// <summary>The perspective pages of a main window, hosted in a form as a program does.</summary>
    [Collection("GuiTemplatesScreens")]
    public class ScreensPerspectivesTests
    {
        /// <summary>
        /// A menu page whose permission to be left, and whose minimum edition, are set by the test.
        /// </summary>
        private class Page : BGSMenuPanel
        {
            public bool MayLeave = true;
            public SoftwareVersionType Minimum = SoftwareVersionType.Undefined;

            public override bool LoosingFocus() { return MayLeave; }

            /// <summary>
            /// The comparison relies on the enum's order. With the NONE edition, a page needing Pro
            /// is not visible.
            /// </summary>
            public override bool VisibleInVersion(SoftwareVersionType version) { return version >= Minimum; }
        }

        private static Form Host(Control content)
        {
            // A fixed client size gives the hosted control room to lay out, and showing plus
            // pumping creates its handles before any assertion.
            Form form = new Form { ClientSize = new Size(900, 600) };
            form.Controls.Add(content);
            form.Show();
            Application.DoEvents();
            return form;
        }

        [Fact]
        public void MainPanelSwitchesByButtonAndCtrlFKeyUnlessThePageRefuses()
        {
            BGSMainGuiPanel main = new BGSMainGuiPanel(SoftwareVersionType.NONE);
            Page first = new Page(), second = new Page(), third = new Page();
            Bitmap icon = new Bitmap(16, 16);
            Assert.True(main.AddMenuPanel(first, "First", icon, icon));
            Assert.True(main.AddMenuPanel(second, "Second", icon, icon));
            // The Pro page is refused in the NONE edition and takes no slot. That is why About,
            // added fourth, is the page that Ctrl+F3 selects.
            Assert.False(main.AddMenuPanel(new Page { Minimum = SoftwareVersionType.Pro }, "Pro", icon, icon));
            Assert.True(main.AddMenuPanel(third, "About", icon, icon));
            List<string> changes = new List<string>();
            // The event reports each page's Tag. As the expected "First>Second" shows, the Tag
            // holds the title given to AddMenuPanel.
            main.SelectedPageChanged += (s, e) => changes.Add(e.lastPage.Tag + ">" + e.newPage.Tag);
            Form form = Host(main);
            Assert.Same(first, main.SelectedItem);
            Gui.All<MouseHoverButton>(main).Single(b => b.Text == "Second").PerformClick();
            main.MainFormKeyDown(new KeyEventArgs(Keys.Control | Keys.F3));
            Assert.True(third.Visible && !second.Visible);
            third.MayLeave = false;
            // The third page vetoes leaving, so Ctrl+F1 changes nothing and raises no event.
            main.MainFormKeyDown(new KeyEventArgs(Keys.Control | Keys.F1));
            Assert.Same(third, main.SelectedItem);
            // Only the button click and Ctrl+F3 produced changes. The first page was selected
            // without an event.
            Assert.Equal(new[] { "First>Second", "Second>About" }, changes);
            form.Dispose();
        }

        private class About : AAboutPerspective
        {
            /// <summary>
            /// The field is static because the base class reads it through getLicenseDaysLeft, so
            /// it must be set before the perspective is built.
            /// </summary>
            public static int DaysLeft;

            public About() : base("Demo", new Bitmap(40, 300)) { }

            /// <summary>
            /// This exposes the protected image box's alignment so the test can check that the
            /// initialiser reached it.
            /// </summary>
            public AboutTitleImageAlignment ImageAlignment { get { return productImage.Alignment; } }

            protected override bool IsExpiredPerpetual { get { return false; } }
            protected override void dealWithPerpetualRenewalClick() { }
            protected override string getProductTitleLabel() { return "Demo"; }
            protected override string getProductVersionLabel() { return "Version 1.2"; }
            protected override string getBuiltVersionLabel() { return "Build 345"; }
            protected override bool getLicenseExpiration() { return true; }
            protected override string getLicenseKey() { return "KEY"; }
            protected override int getLicenseDaysLeft() { return DaysLeft; }
            protected override string getLogPath() { return ""; }
            protected override string getDependenciesText() { return ""; }
            protected override void setCitationText() { citationLabel.Text = "Cite us"; }
            protected override void checkForUpdates() { }
            protected override void dealWithUpdateRequest(object sender, object args) { }
            protected override void UpdateLink_Click(object sender, EventArgs e) { }
        }

        [Theory]
        [InlineData(2, "License will expire in 2 days")]
        [InlineData(1, "License will expire in 1 day")]
        [InlineData(0, "License expired!")]
        public void AboutShowsTheLicenceStateWhenItGetsTheFocus(int daysLeft, string text)
        {
            About.DaysLeft = daysLeft;
            About about = new About { TitleImageAlignment = AboutTitleImageAlignment.Left };
            Form form = Host(about);
            // The licence line is checked after SetFocus, which is when the perspective shows the
            // licence state.
            about.SetFocus();
            Assert.Contains(text, Gui.All<RadLabel>(about).Select(l => l.Text));
            Assert.Contains("Version 1.2", Gui.All<LinkLabel>(about).Select(l => l.Text));
            Assert.Equal(AboutTitleImageAlignment.Left, about.ImageAlignment);
            form.Dispose();
        }

        [Fact]
        public void AboutLogoStaysRightAlignedInAPartialRepaint()
        {
            // The logo is solid red at 40×40, and the canvas matches the 200×40 box.
            Bitmap logo = new Bitmap(40, 40), shown = new Bitmap(200, 40);
            using (Graphics g = Graphics.FromImage(logo))
                g.Clear(Color.Red);
            AboutTitleImageBox box = new AboutTitleImageBox(logo) { Size = new Size(200, 40) };
            using (Graphics g = Graphics.FromImage(shown))
                Gui.Raise(box, "OnPaint", new PaintEventArgs(g, new Rectangle(150, 0, 50, 40)));
            Assert.Equal(Color.Red.ToArgb(), shown.GetPixel(180, 20).ToArgb());
            box.Dispose();
        }

        /// <summary>
        /// While Dirty is set, this page vetoes leaving.
        /// </summary>
        private class UnsavedPage : RadPageViewPage, IFocusableGuiElement
        {
            public bool Dirty;
            public bool LoosingFocus() { return !Dirty; }
            public void SetFocus() { }
        }

        [Fact]
        public void DatabasePanelKeepsAPageWithUnsavedChanges()
        {
            DatabasePanelTemplate panel = new DatabasePanelTemplate(SoftwareVersionType.NONE);
            UnsavedPage runs = new UnsavedPage { Text = "Runs", Dirty = true };
            RadPageViewPage libraries = new RadPageViewPage { Text = "Libraries" };
            panel.addCustomPages(runs);
            panel.addCustomPages(libraries);
            List<string> changes = new List<string>();
            panel.SelectedPageChanged += (s, p) => changes.Add(p.Text);
            Form form = Host(panel);
            TabControl tabs = Gui.All<TabControl>(panel).Single();
            // The switch is refused while runs has unsaved changes, so the selection falls back to
            // runs.
            tabs.SelectedTab = libraries;
            Assert.Same(runs, tabs.SelectedTab);
            Assert.False(panel.LoosingFocus());
            runs.Dirty = false;
            tabs.SelectedTab = libraries;
            Assert.Same(libraries, tabs.SelectedTab);
            // Only the switch that succeeded raises the event, and its argument is the new page.
            Assert.Equal(new[] { "Libraries" }, changes);
            form.Dispose();
        }

        [Theory]
        [InlineData(SoftwareVersionType.GUI_DEMO, "Basic")]
        [InlineData(SoftwareVersionType.Pro, "Basic,Pro")]
        public void VersionedPageViewTakesOnlyThePagesOfItsEdition(SoftwareVersionType edition, string shown)
        {
            VersionedPageView view = new VersionedPageView(edition) { Dock = DockStyle.Fill };
            // Admin needs CUSTOM, so neither tested edition takes it. Pro is taken only in the Pro
            // edition. TryAdd drops pages the edition does not allow.
            foreach (VersionedPage page in new[] { new VersionedPage("Basic"), new VersionedPage("Pro", SoftwareVersionType.Pro), new VersionedPage("Admin", SoftwareVersionType.CUSTOM) })
                view.TryAdd(page);
            Form form = Host(view);
            Assert.Equal(shown, string.Join(",", view.Pages.Select(p => p.Text)));
            form.Dispose();
        }
    }
}

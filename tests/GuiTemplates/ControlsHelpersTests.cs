/*
 * Tests for the GUI template helpers. A configurable Plot item drives the plotting panel and
 * plotting context, including menu choice, abort, failure text, hidden and version-limited items,
 * and the grid split of panels. Other tests check the group box title padding, split button, menu
 * shortcuts, warning pager and background-work progress panel. They also cover link and
 * double-line list and tree items, regulation icons, colour generators, tree sorting and printing,
 * the multi-monitor menu position fix, recursive disposal and the user-object count. Most tests
 * show real controls through Host and raise events through Gui.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EnvironmentVariables;
using GuiTemplates;
using GuiTemplates.Coloring;
using GuiTemplates.ProgressBarPanel;
using PropertiesManagerNS;
using PropertiesManagerNS.GUIElements;
using Telerik.WinControls.UI;
using Xunit;

namespace Tests.GuiTemplates
{
    [Collection("GuiTemplatesControls")]
    public class ControlsHelpersTests
    {
        /// <summary>
        /// A plot item whose behaviour each test picks: aborts are written to a shared log,
        /// getPanel can throw, showItem can hide it, and a minimum version can be required. Its
        /// panel's text names the plot and the selection, so a test can read which plot is on
        /// screen.
        /// </summary>
        private class Plot : PlottingSelectionItem
        {
            private readonly string name;
            private readonly bool fails, hidden;
            private readonly SoftwareVersionType minimum;
            public readonly List<string> Log;

            public Plot(string name, List<string> log = null, bool fails = false, bool hidden = false, SoftwareVersionType minimum = SoftwareVersionType.Invalid)
            {
                this.name = name;
                Log = log ?? new List<string>();
                this.fails = fails;
                this.hidden = hidden;
                this.minimum = minimum;
            }

            public override string getName() => name;

            public override SoftwareVersionType MinimumSoftwareVersion => minimum;

            public override bool showItem(object selectedObject) => !hidden;

            public override void abort() => Log.Add("abort " + name);

            public override RadPanel getPanel(object selectedObject)
            {
                if (fails)
                    throw new TELVOTROPlottingException("no data");
                return new RadPanel { Text = name + " of " + selectedObject };
            }
        }

        private static IEnumerable<string> Plots(Control panel)
        {
            // Only panels placed directly in a SplitPanel are plot panels; their texts come back
            // in layout order.
            return Gui.All<RadPanel>(panel).Where(p => p.Parent is SplitPanel).Select(p => p.Text);
        }

        [Fact]
        public void PlottingPanelShowsThePlotChosenInEachMenuForTheSelection()
        {
            GuiPlottingPanel panel = new GuiPlottingPanel(SoftwareVersionType.NONE) { Dock = DockStyle.Fill };
            List<string> log = new List<string>();
            PlottingDropDownList left = panel.addNewContextDropDownMenu<string>("Left:");
            // Four items: one logs its abort, one throws when shown, one hides itself and one
            // needs the Pro version, which the NONE panel lacks.
            left.AddRange(new[] { new Plot("Histogram", log), new Plot("Broken", fails: true), new Plot("Hidden", hidden: true), new Plot("Pro", minimum: SoftwareVersionType.Pro) });
            panel.addNewContextDropDownMenu<string>("Right:").AddItem(new Plot("Table"));
            using (Host.Show(panel))
            {
                panel.setSelection("run 1");
                // For a new selection each menu shows its current plot, here the first item of
                // each.
                Assert.Equal(new[] { "Histogram of run 1", "Table of run 1" }, Plots(panel));
                // Only three of the four items are in the menu.
                Assert.Equal(3, left.Count);
                left.SelectedIndex = 2;
                // After index 2 the selected plot is still Histogram.
                Assert.Equal("Histogram", left.SelectedValue.getName());
                left.SelectedIndex = 1;
                // Choosing another plot aborts the one that was showing.
                Assert.Contains("abort Histogram", log);
                // The failing plot's exception message appears in its place, while the other
                // menu's plot stays.
                Assert.Equal(new[] { "Selected plot could not be displayed!\nno data", "Table of run 1" }, Plots(panel));
                panel.setSelection(null);
                // A null selection shows the panel's EmptyPanel.
                Assert.Contains(panel.EmptyPanel, panel.Controls.Cast<Control>());
            }
        }

        [Fact]
        public void PlottingContextOffersItsItemsAsCheckableMenuItemsAndSplitsPlotsIntoAGrid()
        {
            PlottingContext context = new PlottingContext("runs");
            List<ContextSelectionMenuItem> added = new List<ContextSelectionMenuItem>();
            context.ItemCollection.ContextMenuItemAdded += (s, e) => added.Add(e.ContextMenuItem);
            context.ItemCollection.AddRange(new[] { new Plot("A"), new Plot("B") });
            // The text given to AddItem labels the menu item only; the item's own name stays "C",
            // as the next checks show.
            context.ItemCollection.AddItem(new Plot("C"), "Third");
            Assert.Equal(new[] { "A", "B", "Third" }, added.Select(m => m.Text));
            Assert.All(added, m => Assert.True(m.CheckOnClick));
            Assert.Equal(new[] { "A", "B", "C" }, context.ItemCollection.Select(i => i.getName()));

            // Five panels go into a grid of two vertical rows holding 2 and 3 panels.
            context.SplitPanel.setSplitPanels(Enumerable.Range(0, 5).Select(i => new SplitPanel()).ToList());
            List<RecursiveAutoSplitContainer> rows = context.SplitPanel.SplitPanels.Cast<RecursiveAutoSplitContainer>().ToList();
            Assert.Equal(new[] { 2, 3 }, rows.Select(r => r.SplitPanels.Count));
            Assert.All(rows, r => Assert.Equal(Orientation.Vertical, r.Orientation));
        }

        [Fact]
        public void GroupBoxKeepsItsTitleAndTheRoomForIt()
        {
            GroupBoxTemplate box = new GroupBoxTemplate("Settings") { Padding = new Padding(5) };
            // Even with a padding of 5, the top stays 26, leaving room for the title.
            Assert.Equal(26, box.Padding.Top);
            box.Controls.Clear();
            box.Controls.Add(new Label());
            // Clearing the controls and adding a new one still leaves the title element among
            // them.
            Assert.Contains(box.TitelElement, box.Controls.Cast<Control>());
            box.HeaderImage = new Bitmap(32, 32);
            // A 32 x 32 header image raises the top padding from 26 to 37.
            Assert.Equal(37, box.Padding.Top);
        }

        [Fact]
        public void SplitButtonShowsTheChosenItemAndClicksItOnlyWhileEnabled()
        {
            SplitButtonTemplate button = new SplitButtonTemplate("Mode: ");
            List<string> clicks = new List<string>();
            foreach (string name in new[] { "Auto", "Manual" })
            {
                RadMenuItem item = new RadMenuItem(name);
                item.Click += (s, e) => clicks.Add(name);
                button.AddItem(item);
            }
            // Clicking an item runs it and makes the button text the prefix plus the item's name.
            button.Items[1].PerformClick();
            Assert.Equal("Mode: Manual", button.Text);
            button.Enabled = false;
            button.PerformClick();
            button.Enabled = true;
            button.PerformClick();
            // The click while disabled runs nothing; the one after enabling runs the last chosen
            // item again, hence two "Manual" entries.
            Assert.Equal(new[] { "Manual", "Manual" }, clicks);
        }

        [Fact]
        public void MenuShortcutRunsItsItemWhereTheMenusControlHasTheFocus()
        {
            string oldDirectory = Environment.CurrentDirectory;
            // The schema manager is built in a fresh temporary folder made the current directory;
            // the old directory comes back in finally.
            Environment.CurrentDirectory = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
            DefaultSettingsSchemaManager.BuildInstance(".");
            try
            {
                using (Form form = new Form1())
                {
                    form.Show();
                    PropertiesSchemaPanel panel = Gui.All<PropertiesSchemaPanel>(form).Single();
                    RadTreeView schemas = Gui.All<RadTreeView>(panel).Single();
                    schemas.SelectedNode = schemas.Nodes[0];
                    // Ctrl+D on the schema tree with its first node selected; the expected node
                    // text shows the shortcut acted on that schema.
                    Gui.Raise(schemas, "OnKeyDown", new KeyEventArgs(Keys.Control | Keys.D));
                    Assert.Equal("test (default)", schemas.Nodes[0].Text);
                }
            }
            finally
            {
                Environment.CurrentDirectory = oldDirectory;
            }
        }

        [Fact]
        public void WarningPanelPagesThroughDistinctMessagesAndCloses()
        {
            YellowWarningMessagePanel panel = new YellowWarningMessagePanel();
            using (Host.Show(panel))
            {
                panel.WarningMessage = "disk low";
                panel.setWarningMessageThreadSafe("no licence");
                // Repeating "disk low" adds no page, so there are two pages and the newest message
                // is shown as 2 of 2.
                panel.setWarningMessageThreadSafe("disk low");
                RadLabel message = Gui.All<RadLabel>(panel).Single(l => l.Text.StartsWith("no licence"));
                Assert.Equal("no licence - [ 2 / 2 ]", message.Text);
                // Next from the last page wraps to page 1.
                Gui.Raise(Gui.All<LinkLabel>(panel).Single(l => l.Text == "Next"), "OnClick", EventArgs.Empty);
                Assert.Equal("disk low - [ 1 / 2 ]", message.Text);
                // Clicking the "x" label hides the panel.
                Gui.Raise(Gui.All<RadLabel>(panel).Single(l => l.Text == "x"), "OnClick", EventArgs.Empty);
                Assert.False(panel.Visible);
            }
        }

        /// <summary>
        /// Reports 50 % progress, then either throws or sets the result to the argument followed by
        /// " done"; on completion it keeps the error message or that result.
        /// </summary>
        private class Export : IBackgroundWorkerProtocol
        {
            public object Result;
            public bool Fails;

            public void doWork(object sender, DoWorkEventArgs e)
            {
                ((BackgroundWorker)sender).ReportProgress(50);
                if (Fails)
                    throw new IOException("disk full");
                e.Result = e.Argument + " done";
            }

            public void progressChanged() { }

            public void onWorkCompleted(object sender, RunWorkerCompletedEventArgs e) => Result = e.Error != null ? e.Error.Message : e.Result;

            public string getInitializationMessage() => "Starting";
        }

        [Theory]
        [InlineData(false, "table done")]
        [InlineData(true, "disk full")]
        public void ProgressPanelAnnouncesTheStartRunsTheWorkAndHidesWhenDone(bool fails, string result)
        {
            Export export = new Export { Fails = fails };
            TemplateProgressBarPanel panel = new TemplateProgressBarPanel(export);
            using (Host.Show(panel))
            {
                panel.startProcess(new BackgroundWorker(), "table");
                ProgressBarTemplate bar = Gui.All<ProgressBarTemplate>(panel).Single();
                // The bar shows the initialization message as soon as the work is started.
                Assert.Equal("Starting", bar.Text);
                // Waits up to 5 s for both the result and the hidden bar, since completion arrives
                // through the message loop.
                Host.Pump(5000, () => export.Result != null && !bar.Visible);
                Assert.Equal(result, export.Result);
                Assert.False(bar.Visible);
            }
        }

        private class Link : ListDataItemWithLinkLabel
        {
            public Link() : base("Human") { }

            public override string getFirstLine() => "Human";

            public override string getLinkText() => "[edit]";
        }

        [Fact]
        public void LinkItemsRaiseLinkClickOnlyFromTheirLink()
        {
            int links = 0;
            RadTreeView tree = new RadTreeView { Size = new Size(200, 100) };
            // A tree link click adds 1 and a list link click adds 10, so the total tells how many
            // clicks of each kind hit a link.
            tree.CreateNodeElement += (s, e) =>
            {
                DoubleLineLinkTreeNodeElement element = new DoubleLineLinkTreeNodeElement();
                element.LinkClick += (s2, e2) => links++;
                e.NodeElement = element;
            };
            tree.Nodes.Add(new DoubleLineTreeNode("Run 1", "file1.raw"));
            RadListControl list = new RadListControl { Top = 110, Size = new Size(200, 60) };
            list.CreatingVisualListItem += (s, e) => e.VisualItem = new ListVisualItemWithLinkLabelLeft();
            Link item = new Link();
            item.LinkClick += (s, e) => links += 10;
            list.Items.Add(item);
            using (Host.Show(tree, list))
            {
                TreeView view = Gui.All<TreeView>(tree).Single();
                Rectangle node = view.Nodes[0].Bounds, row = list.GetItemRectangle(0);
                foreach (double at in new[] { 0.25, 0.7 })
                    Gui.Raise(view, "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, node.X + 5, node.Y + (int)(node.Height * at), 0));
                foreach (int x in new[] { row.Right - 5, row.X + 5 })
                    Gui.Raise(list, "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, x, row.Y + row.Height / 2, 0));
                // Each control gets two clicks, one at each of two places on the item; 11 means
                // one tree click and one list click hit the link, and the others did not.
                Assert.Equal(11, links);
            }
        }

        private class Library : DoubleLineListViewDataItem
        {
            public override string getFirstLine() => "Library A";

            public override string getSecondLine() => "1200 precursors";
        }

        [Fact]
        public void DoubleLineRowsAndTabsShowTheirSecondLine()
        {
            RadListView list = new RadListView();
            BaseListViewVisualItem row = null;
            list.VisualItemCreating += (s, e) => e.VisualItem = new DoubleLineListViewVisualItem();
            // Formatting runs after the visual item is made, so row ends up as the item that shows
            // the data.
            list.VisualItemFormatting += (s, e) => row = e.VisualItem;
            list.Items.Add(new Library());
            Assert.Equal(new[] { "Library A", "1200 precursors" }, row.GetChildrenByType(typeof(RadLabelElement)).Select(l => ((RadLabelElement)l).Text));

            RadPageView pages = new RadPageView();
            pages.ItemCreating += (s, e) => e.Item = new RadPageViewDoubleLinedItem();
            RadPageViewPage page = new RadPageViewPage { Text = "Experiment" };
            pages.Pages.Add(page);
            ((RadPageViewDoubleLinedItem)page.Item).FileNameLabel = "run.raw";
            Assert.Equal(ContentAlignment.TopLeft, page.TextAlignment);
            ((RadPageViewDoubleLinedItem)page.Item).FileNameLabel = "";
            // Clearing the file name puts the text back in the middle.
            Assert.Equal(ContentAlignment.MiddleLeft, page.TextAlignment);
        }

        private static int Painted(Bitmap image)
        {
            // Counts non-transparent pixels in the top-left 16 x 16 block: i % 16 is the column
            // and i / 16 the row, 256 pixels in all.
            return Enumerable.Range(0, 256).Count(i => image.GetPixel(i % 16, i / 16).A > 0);
        }

        [Fact]
        public void RegulationIconsGrowWithSignificanceShowTheDirectionAndAreShared()
        {
            RegulationImageGenerator generator = new RegulationImageGenerator();
            Bitmap strongUp = generator.getImageFromPool(3, 0.001), weakUp = generator.getImageFromPool(3, 0.08), down = generator.getImageFromPool(-3, 0.001);
            // A fold change of 3.01 with the same p-value gets the very same bitmap, so the pool
            // shares images for nearby values.
            Assert.Same(strongUp, generator.getImageFromPool(3.01, 0.001));
            // The smaller p-value, 0.001, paints more pixels than 0.08.
            Assert.True(Painted(strongUp) > Painted(weakUp));
            Color up = strongUp.GetPixel(8, 8), low = down.GetPixel(8, 8);
            // At the centre pixel, up-regulation is more green than red and down-regulation more
            // red than green.
            Assert.True(up.G > up.R && low.R > low.G);
        }

        [Theory]
        [InlineData(3)]
        [InlineData(5)]
        [InlineData(12)]
        [InlineData(500)]
        public void ColourGeneratorsGiveNDistinctColoursWithTheAlpha(int n)
        {
            foreach (ColorGenerator generator in new[] { new ColorGenerator(), new TELVOTROColorGenerator() })
            {
                Color[] colours = generator.getColors(n, 100);
                // Colours are compared by their ARGB value, so n values must all differ; for 500
                // the generators go well past a fixed palette.
                Assert.Equal(n, colours.Select(c => c.ToArgb()).Distinct().Count());
                Assert.All(colours, c => Assert.Equal(100, c.A));
            }
            // Up to five colours come from the fixed palette.
            Color[] palette = { TemplateColors.TELVOTRO_RED, TemplateColors.TELVOTRO_GREEN, TemplateColors.TELVOTRO_BLUE, TemplateColors.TELVOTRO_ORANGE, TemplateColors.TELVOTRO_YELLOW };
            // Only the cases of 3 and 5 check the palette order, through the overload without an
            // alpha.
            if (n <= 5)
                Assert.Equal(palette.Take(n).Select(c => c.ToArgb()), new TELVOTROColorGenerator().getColors(n).Select(c => c.ToArgb()));
        }

        [Fact]
        public void TreeSortsKeepRootsUnlessAskedAndPrintDrawsTheTree()
        {
            RadTreeView tree = Host.Tree("b:y,x", "a:z");
            tree.Sort();
            // Sort orders children only, so the roots keep their order b then a.
            Assert.Equal("b,x,y,a,z", string.Join(",", tree.Nodes.SelectMany(n => new[] { n }.Concat(n.getAllNodes())).Select(n => n.Text)));
            tree.Sort(includingRoots: true);
            string nl = Environment.NewLine;
            // With roots included, a comes first, and Print draws each level with box-drawing
            // branches, one line per node.
            Assert.Equal("├─ a" + nl + "│  └─ z" + nl + "└─ b" + nl + "   ├─ x" + nl + "   └─ y" + nl, tree.Print());
            tree.SelectedNode = tree.Nodes[1];
            // After the roots were sorted, index 1 is b, whose leaves come back in tree order.
            Assert.Equal(new[] { "x", "y" }, tree.getDescendantLeavesOfSelectedNodesInTreeOrder().Select(n => n.Text));
        }

        [Fact]
        public void FixedContextMenuStaysWhereItWasOpened()
        {
            RadContextMenu menu = new RadContextMenu();
            menu.Items.Add(new RadMenuItem("Copy"));
            menu.FixMultipleMonitorsIssue();
            using (Form form = Host.Show())
            {
                menu.Show(form, new Point(30, 40));
                Point asked = form.PointToScreen(new Point(30, 40));
                menu.DropDown.Location = new Point(asked.X + 50, asked.Y);
                // After the fix, moving the open menu 50 px right is undone, so it stays where it
                // was shown.
                Assert.Equal(asked, menu.DropDown.Location);
                menu.DropDown.Close();
            }
        }

        [Fact]
        public void FixedDropDownButtonMenuStaysWhereItWasOpenedUntilClosed()
        {
            RadDropDownButton button = new RadDropDownButton { Text = "Menu" };
            button.Items.Add(new RadMenuItem("Copy"));
            button.FixMultipleMonitorsissue();
            using (Form form = Host.Show(button))
            {
                Gui.Raise(button, "OnClick", EventArgs.Empty);
                ContextMenuStrip menu = button.DropDownButtonElement.DropDownMenu;
                Point opened = menu.Location;
                menu.Location = new Point(opened.X + 50, opened.Y);
                // While the menu is open, a move is undone.
                Assert.Equal(opened, menu.Location);
                menu.Close();
                Application.DoEvents();
                menu.Location = new Point(opened.X + 50, opened.Y);
                // Once the menu has closed, moving it works again.
                Assert.Equal(opened.X + 50, menu.Location.X);
            }
        }

        [Fact]
        public void RecursiveDisposeDisposesEveryChild()
        {
            Panel panel = new Panel();
            Button[] children = { new Button(), new Button(), new Button() };
            panel.Controls.AddRange(children);
            panel.RecursiveDispose();
            Assert.All(children, c => Assert.True(c.IsDisposed));
        }

        [Fact]
        public void HandleCheckerCountsWhereUser32IsMissing()
        {
            // Only requires a count that is not negative and a call that does not throw.
            Assert.True(UIHandleChecker.countUserObjects() >= 0);
        }
    }
}

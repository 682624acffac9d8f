/*
 * Tests for the GUI template library's filtering controls and grid templates. Host puts controls
 * into a shown form, pumps the message loop, and builds and reads two-level trees. With it the
 * tests drive the tree filter panel, the node- and path-based expansion-state managers, the
 * type-specific filter engine with light and heavy filters, and the date and text filter bases.
 * Further tests check the operators of the static FilterEngine and the grid templates' delayed
 * filtering, column selection and edit-key behaviour. Real controls are created and shown, so
 * these tests need a message loop on the calling thread.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GuiTemplates;
using GuiTemplates.GenericTreeFiltering;
using GuiTemplates.GenericTreeFiltering.Filtering.AbstractFilter;
using GuiTemplates.TreeFilterPanel;
using Telerik.WinControls.Data;
using Telerik.WinControls.UI;
using Xunit;
using GridViewTemplate = GuiTemplates.GridViewTemplate;

namespace Tests.GuiTemplates
{
    /// <summary>Puts the library's controls into a caller's window.</summary>
    internal static class Host
    {
        /// <summary>
        /// Shows the form and pumps messages once so that handles exist and layout has run before
        /// the test touches the controls; the caller disposes the form through using.
        /// </summary>
        internal static Form Show(params Control[] controls)
        {
            Form form = new Form { Size = new Size(700, 500) };
            form.Controls.AddRange(controls);
            form.Show();
            Application.DoEvents();
            return form;
        }

        /// <summary>Lets timers and the work behind the window run for the given time, or until done.</summary>
        internal static void Pump(int ms, Func<bool> done = null)
        {
            // Returns at the first of two conditions: ms elapsed, or done returning true; a
            // timeout is silent, so callers assert afterwards. Each pass sleeps 10 ms after
            // pumping.
            Stopwatch watch = Stopwatch.StartNew();
            while (watch.ElapsedMilliseconds < ms && (done == null || !done()))
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
        }

        /// <summary>A tree from "Parent:child,child" specs.</summary>
        internal static RadTreeView Tree(params string[] specs)
        {
            RadTreeView tree = new RadTreeView();
            foreach (string spec in specs)
            {
                // Every spec needs a ':' or parts[1] throws; "A:" still gives one child, with
                // empty text.
                string[] parts = spec.Split(':');
                RadTreeNode parent = new RadTreeNode(parts[0]);
                foreach (string child in parts[1].Split(','))
                    parent.Nodes.Add(new RadTreeNode(child));
                tree.Nodes.Add(parent);
            }
            return tree;
        }

        internal static string Visible(RadTreeView tree)
        {
            // Lists root nodes and their direct children only, each parent before its children,
            // joined by commas; deeper levels are not looked at.
            return string.Join(",", tree.Nodes.SelectMany(n => new[] { n }.Concat(n.Nodes)).Where(n => n.Visible).Select(n => n.Text));
        }
    }

    /// <summary>
    /// xUnit runs test classes in the same collection one after another, which ControlsHelpersTests
    /// shares.
    /// </summary>
    [Collection("GuiTemplatesControls")]
    public class ControlsFilteringTests
    {
        [Fact]
        public void FilterPanelHidesNodesThatDoNotMatchAndShowsThemAgainWhenCleared()
        {
            RadTreeView tree = Host.Tree("Fruits:Apple,Banana", "Nuts:Walnut,Peanut");
            tree.Dock = DockStyle.Fill;
            CustomTreeFilterPanel panel = new CustomTreeFilterPanel(new AbstractFilterMethod[] { new BasicNodeTextFilter() });
            // The panel only announces a change; hooking FilterChanged to Filter is what makes
            // each edit re-filter the tree.
            panel.FilterChanged += (s, e) => panel.Filter(tree);
            using (Host.Show(tree, panel))
            {
                // Upper-case "PEA" still matching "Peanut" shows the text match ignores case;
                // Walnut and the whole Fruits branch are hidden.
                Gui.All<TextBox>(panel).Single().Text = "PEA";
                // A parent that fails stays for its matching child.
                Assert.Equal("Nuts,Peanut", Host.Visible(tree));
                panel.ClearFilter();
                Assert.Equal("Fruits,Apple,Banana,Nuts,Walnut,Peanut", Host.Visible(tree));
            }
        }

        [Fact]
        public void ExpansionStateComesBackForTheSameNodesOrForNodesWithTheSamePath()
        {
            RadTreeView tree = Host.Tree("A:a1", "B:b1");
            tree.Nodes[0].Expanded = true;
            TreeExpansionStateManager byNode = new TreeExpansionStateManager(tree);
            PathBasedTreeExpansionStateManager byPath = new PathBasedTreeExpansionStateManager(tree);
            // The node-based manager keeps the node objects, while the path-based one keeps paths
            // stored under the key "filter", which the revert must name again.
            byNode.RecordExpansionState();
            byPath.RecordExpansionState("filter");
            tree.ExpandAll();
            byNode.RevertTreeExpansionState();
            // ExpandAll opened both roots; reverting restores A open and B closed.
            Assert.Equal(new[] { true, false }, tree.Nodes.Select(n => n.Expanded));

            // Rebuilt nodes: only their paths are known.
            tree.Nodes.Clear();
            tree.Nodes.AddRange(Host.Tree("A:a1", "B:b1").Nodes.ToList());
            // The node-based manager knows only the old node objects, so the rebuilt A stays
            // closed.
            byNode.RevertTreeExpansionState();
            Assert.False(tree.Nodes[0].Expanded);
            byPath.RevertTreeExpansionState("filter");
            Assert.True(tree.Nodes[0].Expanded);
        }

        /// <summary>
        /// The folder is a plain RadTreeNode with three DoubleLineTreeNode children; Banana has no
        /// second line.
        /// </summary>
        private static RadTreeView Fruits()
        {
            RadTreeView tree = new RadTreeView();
            RadTreeNode folder = new RadTreeNode("red folder");
            folder.Nodes.Add(new DoubleLineTreeNode("Apple", "red"));
            folder.Nodes.Add(new DoubleLineTreeNode("Banana"));
            folder.Nodes.Add(new DoubleLineTreeNode("Cherry", "dark red"));
            tree.Nodes.Add(folder);
            return tree;
        }

        [Fact]
        public void TypeSpecificEngineJudgesOnlyItsNodeTypeAndCountsPassedAndFailed()
        {
            RadTreeView tree = Fruits();
            TypeSpecificFilterEngine engine = new TypeSpecificFilterEngine(tree, typeof(DoubleLineTreeNode));
            // The second line counts too; the folder is no DoubleLineTreeNode and is left alone.
            Assert.Equal(Tuple.Create(2, 1), engine.ApplyFilter(new IFilterMethod[] { new SimpleNodeTextFilter("RED") }));
            Assert.Equal("red folder,Apple,Cherry", Host.Visible(tree));
            // A filter text of a single space lets all three nodes pass and brings Banana back.
            Assert.Equal(Tuple.Create(3, 0), engine.ApplyFilter(new IFilterMethod[] { new SimpleNodeTextFilter(" ") }));
            Assert.Equal("red folder,Apple,Banana,Cherry", Host.Visible(tree));
        }

        /// <summary>
        /// A heavy filter that lets everything pass and counts how often it is asked.
        /// </summary>
        private class CountingFilter : ABasicFilterMethod
        {
            public int Calls;

            public CountingFilter() : base(FilterWeight.HEAVY) { }

            public override bool doesObjectPassFilter(object o) { Calls++; return true; }

            public override void clear() { }

            public override void initFilter() { }
        }

        [Fact]
        public void HeavyFiltersRunOnlyOnWhatTheLightOnesPassed()
        {
            CountingFilter heavy = new CountingFilter();
            // The heavy filter comes first in the array, yet it is asked once, only for Apple, the
            // one node the light "apple" filter passed, so the engine orders filters by weight.
            new TypeSpecificFilterEngine(Fruits(), typeof(DoubleLineTreeNode)).ApplyFilter(new IFilterMethod[] { heavy, new SimpleNodeTextFilter("apple") });
            Assert.Equal(1, heavy.Calls);
        }

        /// <summary>
        /// Judges the value it is given directly and ignores the node, so the test can pass plain
        /// DateTime values with a null node.
        /// </summary>
        private class NodeDateFilter : ADateTimeFilter
        {
            protected override DateTime? getFilterBaseValue(RadTreeNode node, object value) { return (DateTime?)value; }
            public override bool dealsWithThisKindOfNode(RadTreeNode node, object value) { return true; }
            protected override string getName() { return "Date"; }
            public override string getToolTip() { return ""; }
        }

        private class DateFilter : ADateTimeFilterMethod
        {
            protected override DateTime? getFilterBaseValue(object o) { return (DateTime?)o; }
            protected override string getName() { return "Date"; }
            public override string getToolTip() { return ""; }
        }

        private class TextFilter : ATextFilterMethod
        {
            /// <summary>
            /// Treats each object as its own text.
            /// </summary>
            protected override string getValueFromObject(object o) { return (string)o; }
            protected override string getName() { return "Text"; }
            public override string getToolTip() { return ""; }
        }

        [Fact]
        public void DateFiltersKeepTheWholeEndDayAndNothingAfterIt()
        {
            NodeDateFilter nodeFilter = new NodeDateFilter();
            DateFilter filter = new DateFilter();
            // The picker docked right is the end of the range; only it is set, and initFilter then
            // reads it.
            foreach (RadPanel panel in new[] { nodeFilter.getFilterInputForm(), filter.getFilterInputForm() })
                panel.Controls.OfType<RadDateTimePicker>().Single(p => p.Dock == DockStyle.Right).NullableValue = new DateTime(2026, 3, 5);
            nodeFilter.initFilter();
            filter.initFilter();
            // An hour before midnight on the end day passes and midnight after it fails, so the
            // end day counts in full.
            Assert.True(nodeFilter.doFilter(null, new DateTime(2026, 3, 5, 23, 0, 0)));
            Assert.False(nodeFilter.doFilter(null, new DateTime(2026, 3, 6)));
            Assert.True(filter.doesObjectPassFilter(new DateTime(2026, 3, 5, 23, 0, 0)));
            Assert.False(filter.doesObjectPassFilter(new DateTime(2026, 3, 6)));
        }

        [Fact]
        public void TextFilterSetBeforeItsPanelIsShownFilters()
        {
            TextFilter filter = new TextFilter();
            // The filter text is set before the input panel has been asked for, and matching
            // "Apple" shows the match ignores case.
            filter.setFilter("app");
            filter.initFilter();
            Assert.True(filter.doesObjectPassFilter("Apple"));
            Assert.False(filter.doesObjectPassFilter("Pear"));
            // The panel created afterwards still shows the text set earlier.
            Assert.Equal("app", filter.getFilterInputForm().Controls.OfType<TextBox>().Single().Text);
        }

        [Theory]
        [InlineData("ab", FilterOperator.IsContainedIn, "abc", true)]
        [InlineData("abc", FilterOperator.IsContainedIn, "b", false)]
        [InlineData("abc", FilterOperator.StartsWith, "ab", true)]
        [InlineData("abc", FilterOperator.NotContains, "b", false)]
        [InlineData("a[1]", FilterOperator.IsLike, "[1", true)]
        [InlineData("abc", FilterOperator.IsLike, "a.c", false)]
        [InlineData(null, FilterOperator.IsNull, null, true)]
        [InlineData(null, FilterOperator.IsNull, 5, true)]
        [InlineData(5, FilterOperator.IsNotNull, null, true)]
        [InlineData(5, FilterOperator.IsGreaterThan, 3, true)]
        [InlineData(2.5, FilterOperator.IsLessThanOrEqualTo, 2.5, true)]
        [InlineData(2.5, FilterOperator.IsEqualTo, null, false)]
        [InlineData(true, FilterOperator.IsEqualTo, true, false)]
        public void FilterEngineAppliesAnOperatorToTextOrNumbers(object value, FilterOperator op, object filterValue, bool expected)
        {
            // The expected results show that IsContainedIn means the value lies inside the filter
            // text, and that IsLike matches "[" and "." as literal characters. IsNull ignores the
            // filter value, a null filter value never equals, and two true booleans do not count
            // as equal.
            Assert.Equal(expected, FilterEngine.ApplyFilter(value, op, filterValue));
        }

        private static T Fill<T>(T grid) where T : GridViewTemplate
        {
            // Four rows; only rows 0 and 2 have the organism "Human".
            DataTable table = new DataTable();
            table.Columns.Add("Name");
            table.Columns.Add("Organism");
            foreach (string[] row in new[] { new[] { "P1", "Human" }, new[] { "Q2", "Mouse" }, new[] { "P3", "Human" }, new[] { "O4", "Yeast" } })
                table.Rows.Add(row);
            grid.DataSource = table;
            return grid;
        }

        private static int[] Shown(DataGridView grid)
        {
            // Returns the indices of the visible rows in grid order.
            return grid.Rows.Cast<DataGridViewRow>().Where(r => r.Visible).Select(r => r.Index).ToArray();
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void GridFiltersOnlyOnceTheDelayHasPassed(bool delayInFilterCell)
        {
            // The delay comes either from the template subclass or, in the other case, from a
            // delayed filter cell put in through CreateCell with 300 set in Tag.
            GridViewTemplate grid = delayInFilterCell ? new GridViewTemplate { Tag = 300 } : new GridViewWithTimeDelayTemplate(300);
            if (delayInFilterCell)
                grid.CreateCell += (s, e) => e.CellType = typeof(GridFilterCellElementWithTimeDelay);
            Fill(grid).enableFiltering();
            using (Host.Show(grid))
            {
                // The second text box is taken as the Organism column's filter field; "hum"
                // matches "Human" whatever the case.
                Gui.All<TextBox>(grid).ElementAt(1).Text = "hum";
                // After 100 ms, well short of the 300 ms delay, no row is hidden yet.
                Host.Pump(100);
                Assert.Equal(4, Shown(grid).Length);
                // After up to 600 ms more, only the Human rows remain.
                Host.Pump(600);
                Assert.Equal(new[] { 0, 2 }, Shown(grid));
            }
        }

        [Fact]
        public void BoundGridFiltersAwayTheCurrentRow()
        {
            // With the delay off, each Text assignment filters at once.
            GridViewWithTimeDelayTemplate grid = Fill(new GridViewWithTimeDelayTemplate { EnableDelay = false });
            grid.enableFiltering();
            using (Host.Show(grid))
            {
                TextBox organism = Gui.All<TextBox>(grid).ElementAt(1);
                // After "Human" the current row is a Human row; switching to "Mouse" must hide it
                // as well, leaving only row 1.
                organism.Text = "Human";
                organism.Text = "Mouse";
                Assert.Equal(new[] { 1 }, Shown(grid));
                // "mousex" matches no row, so even the current row goes.
                organism.Text = "mousex";
                Assert.Empty(Shown(grid));
            }
        }

        [Fact]
        public void HeaderClickSelectsTheWholeColumn()
        {
            GridViewTemplate grid = Fill(new GridViewTemplate());
            grid.enableColumnSelection();
            grid.enableMultiSelect();
            using (Host.Show(grid))
            {
                // Row -1 is the header row, so this is the header cell of column 1; the click
                // lands 5 px inside it.
                Rectangle header = grid.GetCellDisplayRectangle(1, -1, false);
                Gui.Raise(grid, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, header.X + 5, header.Y + 5, 0));
                // All four rows' cells in column 1 are selected and nothing else.
                Assert.Equal(new[] { 1, 1, 1, 1 }, grid.SelectedCells.Cast<DataGridViewCell>().Select(c => c.ColumnIndex));
            }
        }

        [Fact]
        public void NextCellEditBehaviourKeepsEditingInTheNextOrPreviousRow()
        {
            GridViewTemplate grid = Fill(new GridViewTemplate());
            grid.enableRowEditing();
            NextCellEditGridBehaviour behaviour = new NextCellEditGridBehaviour();
            grid.GridBehavior = behaviour;
            using (Host.Show(grid))
            {
                grid.CurrentCell = grid[0, 0];
                grid.BeginEdit();
                // In edit mode Enter moves down one row and keeps the cell editing; true means the
                // behaviour handled the key.
                Assert.True(behaviour.ProcessKey(new KeyEventArgs(Keys.Return)));
                Assert.Equal(1, grid.CurrentRow.Index);
                Assert.True(grid.IsCurrentCellInEditMode);
                Assert.True(behaviour.ProcessKey(new KeyEventArgs(Keys.Up)));
                // Nothing above the first row: the key is left to the grid.
                Assert.False(behaviour.ProcessKey(new KeyEventArgs(Keys.Up)));
                Assert.Equal(0, grid.CurrentRow.Index);
            }
        }
    }
}

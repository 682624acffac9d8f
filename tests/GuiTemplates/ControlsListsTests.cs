/*
 * Runs xUnit tests against the list, drop-down, text-box and tree-editor templates. Each test
 * builds a control, puts it on screen with Host.Show where it needs a window handle, and drives it
 * by setting properties or by calling its protected handlers through Gui.Raise. It then checks the
 * values, events or colours the control produces. Some tests reach non-public members by
 * reflection to read state the public surface does not expose.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GuiTemplates;
using GuiTemplates.CustomRadTreeNodeEditor;
using GuiTemplates.Utils;
using Telerik.WinControls.UI;
using Xunit;

namespace Tests.GuiTemplates
{
    /// <summary>
    /// Tests in one xUnit collection do not run in parallel with each other, so these
    /// window-showing tests never overlap.
    /// </summary>
    [Collection("GuiTemplatesControls")]
    public class ControlsListsTests
    {
        [Fact]
        public void CheckBoxDropDownTicksReachTheItemsAndBack()
        {
            CheckableListItem alpha = new CheckableListItem { Name = "Alpha" }, beta = new CheckableListItem { Name = "Beta" };
            CheckBoxDropDownList list = new CheckBoxDropDownList();
            list.Items.Add(new CustomListDataItem("Alpha", alpha));
            list.Items.Add(new CustomListDataItem("Beta", beta, true));
            ((CustomVisualItem)list.Items[0].VisualItem).checkBox.Checked = true;
            // Ticking alpha's check box pushes the tick into alpha.Available. Clearing
            // beta.Available goes the other way and must untick beta's check box.
            beta.Available = false;
            Assert.True(alpha.Available);
            Assert.False(((CustomVisualItem)list.Items[1].VisualItem).checkBox.Checked);
        }

        [Fact]
        public void AutoCompleteSuggestsItemsContainingTheTypedTextInAnyCase()
        {
            AutoCompleteDropDownList list = new AutoCompleteDropDownList();
            list.Items.AddRange(new[] { "Boston", "Berlin", "HOUSTON" });
            using (Host.Show(list))
            {
                // Only the two items containing "ton" in any case pass the filter. These are
                // "Boston" and "HOUSTON"; "Berlin" does not.
                list.Text = "ton";
                Gui.Raise(list, "OnTextUpdate", EventArgs.Empty);
                Gui.Raise(list, "OnKeyDown", new KeyEventArgs(Keys.Escape));
                object helper = list.DropDownListElement.AutoCompleteSuggest;
                // DefaultFilter is non-public, so it is found by reflection and invoked once per
                // item to ask whether that item would be suggested.
                MethodInfo suggests = helper.GetType().GetMethod("DefaultFilter", BindingFlags.Instance | BindingFlags.NonPublic);
                Assert.Equal(new[] { "Boston", "HOUSTON" }, list.Items.Where(i => (bool)suggests.Invoke(helper, new object[] { i })).Select(i => i.Text));
            }
        }

        [Fact]
        public void DropDownTreeTakesTheChosenNodeAsItsSelection()
        {
            TemplateDropDownTreeBox box = new TemplateDropDownTreeBox();
            RadTreeNode root = new RadTreeNode("Root"), child = new RadTreeNode("Child");
            root.Nodes.Add(child);
            box.Nodes.Add(root);
            int changes = 0;
            // Counting the raises proves that one assignment of SelectedItem fires
            // SelectedIndexChanged exactly once.
            box.SelectedIndexChanged += (s, e) => changes++;
            using (Host.Show(box))
            {
                box.SelectedItem = child;
                Assert.Equal(1, changes);
                Assert.Equal("Child", box.Text);
                // Clearing the selection must empty the shown text rather than keep the last
                // node's text.
                box.SelectedItem = null;
                Assert.Equal("", box.Text);
            }
        }

        [Fact]
        public void ListControlTemplatePadsEveryItem()
        {
            // The padding given to the constructor, left 7 here, must reach each visual item that
            // is added later.
            RadListControlTemplate list = new RadListControlTemplate(new Padding(7, 0, 0, 0));
            list.Items.Add(new RadListDataItem("one"));
            Assert.Equal(new Padding(7, 0, 0, 0), list.Items[0].VisualItem.Padding);
        }

        [Fact]
        public void ItemAddedToAShownListShowsAndTheWindowStays()
        {
            RadListControlTemplate log = new RadListControlTemplate();
            using (Form form = Host.Show(log))
            {
                log.Items.Add(new RadListDataItem("run 1"));
                // DoEvents lets the messages queued by the add run before the checks, so a crash
                // or close caused by them would show.
                Application.DoEvents();
                Assert.False(form.IsDisposed);
                Assert.Equal("run 1", log.Items[0].VisualItem.Text);
            }
        }

        [Fact]
        public void SelectionBoxesMoveItemsAndHideFilteredOnes()
        {
            MultiSelectionListBoxes boxes = new MultiSelectionListBoxes(new List<string> { "red", "green", "blue" });
            ICollection<string> reported = null;
            boxes.OnSelectionChanged += (s, selected, unselected) => reported = selected;
            using (Host.Show(boxes))
            {
                // The first list holding all three options is the unselected side. Index 1 there
                // is "green".
                Gui.All<RadListControl>(boxes).First(l => l.Items.Count == 3).SetSelected(1, true);
                // Clicking the "→" link moves the selected entry to the other side and raises
                // OnSelectionChanged with the new selected set.
                Gui.Raise(Gui.All<LinkLabel>(boxes).Single(l => l.Text == "→"), "OnClick", EventArgs.Empty);
                Assert.Equal(new[] { "green" }, reported);
                Assert.Equal(new[] { "red", "blue" }, boxes.getUnSelectedOptions());
                // Filtering hides the listed options on both sides. "green" leaves the selected
                // list and "red" leaves the unselected one, so only "blue" stays visible.
                boxes.applyFilter(new[] { "green", "red" });
                Assert.Empty(boxes.getSelectedOptions());
                Assert.Equal(new[] { "blue" }, boxes.getUnSelectedOptions());
                // A null filter brings the hidden options back, and both land on the unselected
                // side after "blue". That gives blue, red, green.
                boxes.applyFilter(null);
                Assert.Equal(new[] { "blue", "red", "green" }, boxes.getUnSelectedOptions());
                // No list keeps the options.
                boxes.setOptions(null);
                // Even with no options list set, the filter still hides "red" and leaves blue and
                // green in their current order.
                boxes.applyFilter(new[] { "red" });
                Assert.Equal(new[] { "blue", "green" }, boxes.getUnSelectedOptions());
            }
        }

        [Theory]
        [InlineData("run_1.v-2", true, "run_1.v-2")]
        [InlineData("run_1.v-2", false, "run1.v-2")]
        [InlineData("my rün!", true, "myrn")]
        public void ValidatorKeepsLettersDigitsDashDotAndTheAllowedUnderscore(string name, bool underscore, string valid)
        {
            // Letters, digits, dash and dot are kept and underscore only when allowed. "my rün!"
            // loses the space, the "ü" and the "!". isIdentifierNameOk is true exactly when
            // nothing had to be removed.
            Validator validator = new Validator();
            Assert.Equal(valid, validator.validateIdentifierName(name, underscore));
            Assert.Equal(valid == name, validator.isIdentifierNameOk(name, underscore));
        }

        [Fact]
        public void NameBoxesCorrectWhatIsTypedAndWarnOfTakenNames()
        {
            // The text box forbids underscores and knows "Existing" as a taken name. The drop-down
            // list allows underscores.
            RadTextBoxWithDisplayNameRestrictions box = new RadTextBoxWithDisplayNameRestrictions(false, new List<string> { "Existing" });
            RadDropDownListWithDisplayNameRestrictions list = new RadDropDownListWithDisplayNameRestrictions(true);
            List<string> warnings = new List<string>();
            box.invalidCharacter += (s, e) => warnings.Add("box character");
            box.invalidName += (s, e) => warnings.Add("box name");
            list.invalidCharacter += (s, e) => warnings.Add("list character");
            using (Host.Show(box, list))
            {
                box.Text = "my_run";
                // The correction happens on key-up: "my_run" becomes "myrun" and raises
                // invalidCharacter once.
                Gui.Raise(box, "OnKeyUp", new KeyEventArgs(Keys.N));
                Assert.Equal("myrun", box.Text);
                box.Text = "existing";
                // "existing" matches the taken "Existing" despite the case, so the box turns the
                // invalid colour and raises invalidName.
                Gui.Raise(box, "OnKeyUp", new KeyEventArgs(Keys.G));
                Assert.Equal(TemplateColors.COLOR_INVALID_SELECTION, box.BackColor);
                list.Text = "new name_1";
                // Underscores are allowed here, so only the space goes: "new name_1" becomes
                // "newname_1".
                Gui.Raise(list, "OnKeyUp", new KeyEventArgs(Keys.D1));
                Assert.Equal("newname_1", list.Text);
                // Each event must fire exactly once and in this order.
                Assert.Equal(new[] { "box character", "box name", "list character" }, warnings);
            }
        }

        [Fact]
        public void RangeBoxesRefuseNonNumbersAndReportTheLastValidBounds()
        {
            RangeSpecifierTextBoxTemplate range = new RangeSpecifierTextBoxTemplate { MinimumValue = 0, MaximumValue = 100 };
            Pair<double?, double?> reported = null;
            range.SelectionChanged += (s, p) => reported = p;
            using (Host.Show(range))
            {
                // The two bound boxes are told apart by position: the left one is the lower bound
                // and the right one the upper bound.
                RadTextBox[] bounds = Gui.All<RadTextBox>(range).OrderBy(b => b.Left).ToArray();
                bounds[0].Text = "12.5";
                // "12.5x" is not a number, so the box falls back to the last valid text, "12.5".
                bounds[0].Text = "12.5x";
                // 150 is above MaximumValue 100, so after focus is lost the reported upper bound
                // is null.
                bounds[1].Text = "150";
                Gui.Raise(bounds[1], "OnLostFocus", EventArgs.Empty);
                Assert.Equal("12.5", bounds[0].Text);
                Assert.Equal(12.5, reported.First);
                Assert.Null(reported.Second);
                // A valid 15 in range is reported as the upper bound once the box loses focus.
                bounds[1].Text = "15";
                Gui.Raise(bounds[1], "OnLostFocus", EventArgs.Empty);
                Assert.Equal(15.0, reported.Second);
            }
        }

        [Fact]
        public void DelayedTextBoxRaisesTextChangedOnceTypingPauses()
        {
            TextBoxWithTimeDelay box = new TextBoxWithTimeDelay(200);
            int raised = 0;
            box.TextChanged += (s, e) => raised++;
            using (Host.Show(box))
            {
                // With a 200 ms delay, each change 100 ms after the last restarts the wait. After
                // 200 ms in total nothing has fired, and one raise follows once typing stops.
                box.Text = "a";
                Host.Pump(100);
                box.Text = "ab";
                Host.Pump(100);
                Assert.Equal(0, raised);
                Host.Pump(500);
                Assert.Equal(1, raised);
            }
        }

        [Fact]
        public void RichTextBoxAppendsTextInItsColour()
        {
            RichTextBoxTemplate box = new RichTextBoxTemplate();
            using (Host.Show(box))
            {
                box.AppendText("plain ", Color.Black);
                box.AppendText("alarm", Color.Red);
                // "plain " takes indexes 0–5 and "alarm" takes 6–10, so the selection at 7 of
                // length 2 covers "la" in red.
                box.Select(7, 2);
                Assert.Equal(Color.Red.ToArgb(), box.SelectionColor.ToArgb());
            }
        }

        [Fact]
        public void NodeEditorEditsInAnAutoCompleteBox()
        {
            RadTreeView tree = new RadTreeView { AllowEdit = true };
            RadTreeNode node = new RadTreeNode("Sample");
            tree.Nodes.Add(node);
            // Asking for CustomRadTreeNodeEditor replaces the tree's default editor.
            // EditorInitialized hands over its element for inspection.
            tree.EditorRequired += (s, e) => e.EditorType = typeof(CustomRadTreeNodeEditor);
            CustomRadTreeViewEditorElement element = null;
            tree.EditorInitialized += (s, e) => element = ((CustomRadTreeNodeEditor)e.Editor).EditorElement;
            using (Host.Show(tree))
            {
                tree.SelectedNode = node;
                Assert.True(tree.BeginEdit());
                // The editor swaps the plain text box item for an auto-complete box inside its
                // element.
                Assert.DoesNotContain(element.TextBoxItem, element.Children);
                Assert.Contains(element.AutoCompleteBox, element.Children);
                RadAutoCompleteBox box = Gui.All<RadAutoCompleteBox>(tree).Single();
                box.Text = "Sample;Human;";
                // Return commits the token text, "Sample;Human;", unchanged into the node.
                Gui.Raise(box, "OnKeyDown", new KeyEventArgs(Keys.Return));
                Assert.Equal("Sample;Human;", node.Text);
            }
        }
    }
}

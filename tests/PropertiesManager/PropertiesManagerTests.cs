/*
 * Tests drive the settings editor through its own forms and controls, and a few test the property
 * types and editors directly. Each test gets a fresh temporary working folder, because xUnit
 * builds a new class instance per test. The schema manager is built on that folder before Form1
 * opens, and the process-wide current directory is the state the "CurrentDirectory" collection
 * keeps other tests from sharing. The helpers find controls by type under the form and raise their
 * events by name. Where a dialog is expected, the test compares an array of texts with what
 * Gui.Answer returns for the action, passing a DialogResult or file name when the test needs one.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EnvironmentVariables;
using PropertiesManagerNS;
using PropertiesManagerNS.GUIElements;
using PropertiesManagerNS.PropertyItems;
using Telerik.WinControls.UI;
using TokenizedParsingEditor.RuleEditor;
using Xunit;

namespace Tests.PropertiesManager
{
    /// <summary>
    /// The settings editor as its program starts it: Form1 in a folder of its own, which holds the
    /// schema files and the stored default.
    /// </summary>
    [Collection("CurrentDirectory")]
    public class PropertiesManagerTests : IDisposable
    {
        /// <summary>
        /// Captured when the instance is created, before the constructor moves to the temporary
        /// folder, so Dispose can restore the directory that later tests expect.
        /// </summary>
        private readonly string oldDirectory = Environment.CurrentDirectory;

        public PropertiesManagerTests()
        {
            // A new GUID per instance gives each test an empty folder, so schema files written by
            // one test are never seen by another.
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(dir);
            Environment.CurrentDirectory = dir;
            // This must follow the directory change: "." then names the new temporary folder,
            // where the schemas and the stored default are looked up.
            DefaultSettingsSchemaManager.BuildInstance(".");
        }

        public void Dispose()
        {
            Environment.CurrentDirectory = oldDirectory;
        }

        private static Form Start()
        {
            // Start returns a new, visible Form1 each call, so a test that opens it twice sees
            // only what was written to disk in between.
            Form form = new Form1();
            form.Size = new System.Drawing.Size(1000, 600);
            form.Show();
            // Processes the messages queued by Show, so the schema list and rows are filled before
            // the test looks for them.
            Application.DoEvents();
            return form;
        }

        private static RadTreeView SchemaList(Form form)
        {
            // The schema list is the one tree view inside the single PropertiesSchemaPanel, and
            // Single throws if the panel or its tree is not unique.
            return Gui.All<RadTreeView>(Gui.All<PropertiesSchemaPanel>(form).Single()).Single();
        }

        private static RadTreeView GroupTree(Form form)
        {
            // The group tree is found by elimination, so this throws unless exactly one tree view
            // other than the schema list is on the form.
            return Gui.All<RadTreeView>(form).Single(t => t != SchemaList(form));
        }

        private static string[] Rows(Form form)
        {
            // Only blank labels are dropped and the kept texts are not trimmed, so a nested row
            // keeps its leading spaces, as with "   Username".
            return Gui.All<RadLabel>(Gui.All<PropertiesPanel>(form).Single()).Select(l => l.Text).Where(t => t.Trim().Length > 0).ToArray();
        }

        private static void ClickLink(Form form, string text)
        {
            // The match on the whole text keeps "Save" from matching "Save as...", and of several
            // matches only the first one that has a parent is clicked.
            Gui.Raise(Gui.All<LinkLabel>(form).First(l => l.Text == text && l.Parent != null), "OnClick", EventArgs.Empty);
        }

        private static void SaveAs(Form form, string name)
        {
            ClickLink(form, "Save as...");
            // Finds the name box by its preset "New Schema" text, so this works only while the
            // Save-as entry shows that text.
            Gui.All<RadTextBox>(Gui.All<PropertiesSchemaPanel>(form).Single()).Single(b => b.Text == "New Schema").Text = name;
            ClickLink(form, "OK");
        }

        /// <summary>
        /// The editor next to the row of the given name (the two columns hold their rows in the
        /// same order).
        /// </summary>
        private static SemiEditableTextBox Editor(Form form, string row)
        {
            // The first table holds the name labels and the second holds the editors, in the same
            // order. If the row is missing, FindIndex gives -1 and the indexer throws.
            TableLayoutPanel[] columns = Gui.All<TableLayoutPanel>(Gui.All<PropertiesPanel>(form).Single()).ToArray();
            int index = columns[0].Controls.Cast<Control>().ToList().FindIndex(c => c.Text == row);
            return (SemiEditableTextBox)columns[1].Controls[index];
        }

        private static void Edit(Form form, string row, string text)
        {
            SemiEditableTextBox editor = Editor(form, row);
            editor.Text = text;
            // Calls the key handler with Return so the text is committed as if the user pressed
            // Enter, instead of only being set on the box.
            editor.SemiEditableTextBox_KeyDown(editor, new KeyEventArgs(Keys.Return));
        }

        [Fact]
        public void StartShowsTheGroupsOfEditionNoneAndTheLockedFactorySchema()
        {
            using (Form form = Start())
            {
                RadTreeNode root = GroupTree(form).Nodes.Single();
                // The child names are sorted before comparing, so only the set of groups is
                // checked, not their order.
                Assert.Equal(new[] { "Management", "Preprocessing" }, root.Nodes.Cast<RadTreeNode>().Select(n => n.Text).OrderBy(t => t));
                Assert.Equal(new[] { "test" }, SchemaList(form).Nodes.Cast<RadTreeNode>().Select(n => n.Text));
                Assert.Contains("Buffer", Rows(form));
                // The factory schema is read back from its file, so its lock comes from what is
                // stored on disk and not only from the form.
                Assert.False(AbstractPropertiesProfile.load("test.prop").isEditable());
            }
        }

        [Fact]
        public void SchemasAreSavedAsRefusedWhenLockedAndMarkedDefault()
        {
            using (Form form = Start())
            {
                SaveAs(form, "mine");
                Assert.Equal("mine", SchemaList(form).SelectedNode.Text);
                // Save as both writes mine.prop and selects the new node, and a schema saved by
                // the user can be edited.
                Assert.True(AbstractPropertiesProfile.load("mine.prop").isEditable());

                Assert.Equal(new[] { "Permission Denied" }, Gui.Answer(() => SaveAs(form, "test")));
                // Saving under an existing user schema's name asks to overwrite, and answering No
                // leaves the Save-as entry open, so Cancel closes it next.
                Assert.Equal(new[] { "Overwrite Schema" }, Gui.Answer(() => SaveAs(form, "mine"), DialogResult.No));
                ClickLink(form, "Cancel");

                SchemaList(form).SelectedNode = SchemaList(form).Nodes[0];
                // Node 0 is the locked factory schema, so Delete is refused and the file below is
                // still there.
                Assert.Equal(new[] { "Permission Denied" }, Gui.Answer(() => Gui.Raise(SchemaList(form), "OnKeyDown", new KeyEventArgs(Keys.Delete))));
                Assert.True(File.Exists("test.prop"));

                SchemaList(form).SelectedNode = SchemaList(form).Nodes[1];
                PropertiesSchemaPanel schemas = Gui.All<PropertiesSchemaPanel>(form).Single();
                ((RadMenuItem)typeof(PropertiesSchemaPanel).GetField("setDefaultItem", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(schemas)).PerformClick();
                Assert.Equal("mine (default)", SchemaList(form).Nodes[1].Text);

                string exported = Path.GetFullPath("exported.txt");
                Gui.Answer(() => ClickLink(form, "Export schema..."), fileName: exported);
                // The exported file is copied into the parent folder under the working folder's
                // GUID name, so the imported schema gets a name no other test uses.
                File.Copy(exported, "../" + Path.GetFileName(Environment.CurrentDirectory) + ".prop");
                File.WriteAllText("../not-a-schema.prop", "text");
                // A file that does not hold a schema is refused with "Schema Invalid" and adds no
                // node.
                Assert.Equal(new[] { "Schema Invalid" }, Gui.Answer(() => ClickLink(form, "Import schema..."), fileName: Path.GetFullPath("../not-a-schema.prop")));
                Gui.Answer(() => ClickLink(form, "Import schema..."), fileName: Path.GetFullPath("../" + Path.GetFileName(Environment.CurrentDirectory) + ".prop"));
                Assert.Equal(Path.GetFileName(Environment.CurrentDirectory), SchemaList(form).SelectedNode.Text);

                SchemaList(form).SelectedNode = SchemaList(form).Nodes[1];
                ClickLink(form, "Remove");
                Assert.False(File.Exists("mine.prop"));
                // Three nodes before removing (test, mine and the imported one), and Remove takes
                // away both the file and the node of mine.
                Assert.Equal(3 - 1, SchemaList(form).Nodes.Count);
            }
        }

        [Fact]
        public void AChangedValueAsksBeforeSwitchingAndPersistsOnceSaved()
        {
            using (Form form = Start())
            {
                SaveAs(form, "mine");
                Edit(form, "Buffer", "7.5");
                // Cancel on the "Unsaved changes" question stops the switch, so the edited schema
                // stays selected.
                Assert.Equal(new[] { "Unsaved changes" }, Gui.Answer(() => SchemaList(form).SelectedNode = SchemaList(form).Nodes[0], DialogResult.Cancel));
                Assert.Equal("mine", SchemaList(form).SelectedNode.Text);
                ClickLink(form, "Save");
                // Stores mine as the default so that the second Start opens on it, which shows
                // that the saved 7.5 came back from disk.
                DefaultSettingsSchemaManager.AddOrRefreshEntry(new Form1.DefaultProfile(), "mine");
            }
            using (Form form = Start())
            {
                Assert.Equal("mine (default)", SchemaList(form).SelectedNode.Text);
                Assert.Equal("7.5", Editor(form, "Buffer").Text);
            }
        }

        private static void SetAsDefault(Form form)
        {
            PropertiesSchemaPanel schemas = Gui.All<PropertiesSchemaPanel>(form).Single();
            ((RadMenuItem)typeof(PropertiesSchemaPanel).GetField("setDefaultItem", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(schemas)).PerformClick();
        }

        [Fact]
        public void RemoveActsOnTheStoredDefaultAndThenSelectsTheDefaultSchema()
        {
            using (Form form = Start())
            {
                SaveAs(form, "mine");
                SetAsDefault(form);
                SaveAs(form, "other");
                // Removing a schema that is not the default shows no dialog, and the selection
                // then moves to the stored default mine.
                Assert.Empty(Gui.Answer(() => ClickLink(form, "Remove")));
                Assert.Equal("mine (default)", SchemaList(form).SelectedNode.Text);
            }
            using (Form form = Start())
            {
                Assert.Equal("mine (default)", SchemaList(form).SelectedNode.Text);
                // Removing the stored default itself also goes through without a dialog. The
                // selection then falls back to the factory schema, which still refuses Delete.
                Assert.Empty(Gui.Answer(() => ClickLink(form, "Remove")));
                Assert.False(File.Exists("mine.prop"));
                Assert.Equal("test", SchemaList(form).SelectedNode.Text);
                Assert.Equal(new[] { "Permission Denied" }, Gui.Answer(() => Gui.Raise(SchemaList(form), "OnKeyDown", new KeyEventArgs(Keys.Delete))));
                Assert.True(File.Exists("test.prop"));
            }
        }

        [Fact]
        public void OverwritingASchemaKeepsOneNodeShowingTheNewValues()
        {
            using (Form form = Start())
            {
                SaveAs(form, "mine");
                SchemaList(form).SelectedNode = SchemaList(form).Nodes[0];
                // The edit is made on the factory schema, then saved over mine, so the new value
                // must come from the unsaved edit.
                Edit(form, "Buffer", "5.19");
                Assert.Equal(new[] { "Overwrite Schema" }, Gui.Answer(() => SaveAs(form, "mine"), DialogResult.Yes));
                // After Yes to overwrite, the list still has one node per name, with no second
                // mine node.
                Assert.Equal(new[] { "test", "mine" }, SchemaList(form).Nodes.Cast<RadTreeNode>().Select(n => n.Text));
                Assert.Equal("mine", SchemaList(form).SelectedNode.Text);
                Assert.Equal("5.19", Editor(form, "Buffer").Text);
            }
        }

        [Fact]
        public void AnAutofillBoxRefusesATokenTypedTwice()
        {
            StringAutoFillProperty columns = new StringAutoFillProperty("", "Columns");
            // Tokens are entered with a trailing '$', and only "mz" and "rt" are offered.
            columns.setPossibleChoices(new[] { "mz", "rt" });
            StringAutofillPropertyItem item = new StringAutofillPropertyItem(ref columns, SoftwareVersionType.NONE, true, null);
            using (Form form = new Form())
            {
                Control box = item.getControlElement();
                form.Controls.Add(box);
                form.Show();
                // The box has focus while the texts are set, as it would while a user types.
                box.Focus();
                box.Text = "mz$";
                box.Text = "mz$rt$";
                // The third text repeats "mz", which raises exactly one dialog and leaves the
                // stored value at the last accepted "mz$rt$".
                Assert.Single(Gui.Answer(() => box.Text = "mz$rt$mz$"));
                Assert.Equal("mz$rt$", columns.get());
            }
        }

        [Fact]
        public void TheRuleDialogRefusesATokenNotOfferedUnlessCustomTokensAreAllowed()
        {
            HashSet<string> keywords = new HashSet<string> { "[Peptide]", "[Charge]" };
            // "free" is not among the keywords. The two forms differ in their bool arguments: this
            // one keeps the dialog open on close with OK.
            using (ParsingRuleEditorForm strict = new ParsingRuleEditorForm(keywords, null, false, false, true) { ParsingRuleString = "[Peptide]$free" })
            {
                strict.Show();
                strict.DialogResult = DialogResult.OK;
                Assert.Single(Gui.Answer(() => strict.Close()));
                Assert.True(strict.Visible);
            }
            using (ParsingRuleEditorForm open = new ParsingRuleEditorForm(keywords, null, true, false, false) { ParsingRuleString = "[Peptide]$free" })
            {
                open.Show();
                open.DialogResult = DialogResult.OK;
                // With the other flags the same rule closes without a dialog, so "free" is taken
                // as a custom token.
                Assert.Empty(Gui.Answer(() => open.Close()));
                Assert.False(open.Visible);
            }
        }

        [Fact]
        public void TheSelectionMethodShowsTheNestedRowsOfTheChosenObject()
        {
            using (Form form = Start())
            {
                SaveAs(form, "mine");
                RadTreeNode root = GroupTree(form).Nodes.Single();
                GroupTree(form).SelectedNode = root.Nodes.Cast<RadTreeNode>().Single(n => n.Text == "Preprocessing");
                // "   Username" is the indented row nested under the selection method's chosen
                // object, next to the plain Username row of the group.
                Assert.Equal(new[] { "MZ Window", "MZ Window 2", "Processors to use:", "Selection Method", "   Username", "Username" }, Rows(form));

                RadDropDownList choice = Gui.All<RadDropDownList>(form).Single();
                // The drop-down for the selection method is the only RadDropDownList on the form.
                // Choosing FIFO removes the nested row.
                choice.SelectedIndex = choice.Items.IndexOf(choice.Items.Single(i => i.Text == "FIFO"));
                Application.DoEvents();
                Assert.Equal(new[] { "MZ Window", "MZ Window 2", "Processors to use:", "Selection Method", "Username" }, Rows(form));
            }
        }

        [Fact]
        public void TextAndNumberEditorsRefuseWhatTheirRulesForbid()
        {
            StringProperty text = new StringProperty("a", "Name");
            StringPropertyItem textItem = new StringPropertyItem(ref text, SoftwareVersionType.NONE, true, null);
            // A refused text makes validate return the current value "a". An accepted one is
            // returned and stored.
            Assert.Equal("a", textItem.validate("x{y"));
            Assert.Equal("b", textItem.validate("b"));
            Assert.Equal("b", text.get());

            DoubleProperty number = new DoubleProperty(1.5, "Window", null, SoftwareVersionType.Undefined, 0, 10);
            DoublePropertyItem numberItem = new DoublePropertyItem(ref number, SoftwareVersionType.NONE, true, null);
            // The range is 0 to 10, so 11 is refused as out of range and "abc" as not a number.
            // Both leave 1.5 in place.
            Assert.Equal(new[] { "Parameter Error" }, Gui.Answer(() => numberItem.validate("11")));
            Assert.Equal(new[] { "Parameter Error" }, Gui.Answer(() => numberItem.validate("abc")));
            Assert.Equal(1.5, number.get());
            // "2,5" is accepted with the comma read as the decimal point, and stores 2.5.
            Assert.Empty(Gui.Answer(() => numberItem.validate("2,5")));
            Assert.Equal(2.5, number.get());

            IntProperty count = new IntProperty(4, "Processors", null, SoftwareVersionType.Undefined, 1, 8);
            IntPropertyItem countItem = new IntPropertyItem(ref count, SoftwareVersionType.NONE, true, null);
            // 4.5 is not an integer and 9 is above the maximum of 8. The maximum itself is
            // accepted, so the upper bound is inclusive.
            Assert.Equal(new[] { "Parameter Error" }, Gui.Answer(() => countItem.validate("4.5")));
            Assert.Equal(new[] { "Parameter Error" }, Gui.Answer(() => countItem.validate("9")));
            Assert.Empty(Gui.Answer(() => countItem.validate("8")));
            Assert.Equal(8, count.get());
        }

        [Fact]
        public void ARuleTokenShowsItsSeparator()
        {
            // ToString appends the separator to the token name, and with no separator only the
            // name is shown.
            Assert.Equal("Gene_", new StringParsingRuleProperty.ChoiceObject("Gene", "_").ToString());
            Assert.Equal("Gene", new StringParsingRuleProperty.ChoiceObject("Gene").ToString());
        }

        [Fact]
        public void AnUnreadableFactorySchemaIsKeptByDeleteAndRemove()
        {
            // An unreadable factory file gives an empty schema list, and Delete on it shows
            // nothing.
            File.WriteAllText("test.prop", "text");
            using (Form form = Start())
            {
                Assert.Empty(SchemaList(form).Nodes);
                Assert.Empty(Gui.Answer(() => Gui.Raise(SchemaList(form), "OnKeyDown", new KeyEventArgs(Keys.Delete))));
            }
            // The remove call leaves the unreadable file's content as it was.
            AbstractPropertiesProfile.remove("test.prop");
            Assert.Equal("text", File.ReadAllText("test.prop").Trim());
        }

        [Fact]
        public void ImportingASchemaFromTheSchemasFolderKeepsItsNode()
        {
            using (Form form = Start())
            {
                SaveAs(form, "mine");
                // Importing a file that is already in the schemas folder asks first. After Yes,
                // the list keeps a single mine node, which stays selected.
                Assert.Equal(new[] { "Schema already exists" }, Gui.Answer(() => ClickLink(form, "Import schema..."), DialogResult.Yes, Path.GetFullPath("mine.prop")));
                Assert.Equal(new[] { "test", "mine" }, SchemaList(form).Nodes.Cast<RadTreeNode>().Select(n => n.Text));
                Assert.Equal("mine", SchemaList(form).SelectedNode.Text);
            }
        }

        [Fact]
        public void ACopyKeepsTheLockAndTheUnsavedChangesOfItsSchema()
        {
            using (Form form = Start())
            {
                PropertiesSchemaPanel schemas = Gui.All<PropertiesSchemaPanel>(form).Single();
                // A copy of the locked factory schema stays locked. The second copy must keep the
                // Changed flag of the edited schema.
                Assert.False(schemas.getSelectedProfile().copy().isEditable());
                SaveAs(form, "mine");
                Edit(form, "Buffer", "7.5");
                schemas.getSelectedProfile().copy();
                Assert.True(schemas.getSelectedProfile().Changed);
            }
        }

        [Fact]
        public void ATabWithoutAProfileRebuildsToAnEmptyTree()
        {
            // With a null profile, rebuild still builds a tree, with no nodes.
            using (PropertiesProfileTabPanel tab = new PropertiesProfileTabPanel(null, SoftwareVersionType.NONE, false, false, false))
            {
                tab.rebuild();
                Assert.Empty(Gui.All<RadTreeView>(tab).Single().Nodes);
            }
        }

        [Fact]
        public void ACheckInACheckListIsTakenOnceAfterItsChoicesChanged()
        {
            ObjectMultiSelectProperty methods = new ObjectMultiSelectProperty(new object[] { "a" }, "Methods", null, new object[] { "a", "b" });
            MultiSelectObjectCheckboxItem item = new MultiSelectObjectCheckboxItem(ref methods, new PropertiesCollection(SoftwareVersionType.NONE, "", "", true), SoftwareVersionType.NONE, true, null);
            // Choices are updated twice so that the handler can be subscribed more than once, and
            // one check must still count one change.
            methods.updateChoices();
            methods.updateChoices();
            int changes = 0;
            methods.ValueChanged += (s, e) => changes++;
            using (Form form = new Form())
            {
                ListView list = (ListView)item.getControlElement();
                form.Controls.Add(list);
                form.Show();
                list.Items[1].Checked = true;
                // The event is raised by hand after setting Checked, and ValueChanged must fire
                // exactly once with "b" added to "a".
                Gui.Raise(list, "OnItemChecked", new ItemCheckedEventArgs(list.Items[1]));
                Assert.Equal(1, changes);
                Assert.Equal(new object[] { "a", "b" }, methods.get());
            }
        }

        [Fact]
        public void ClearingThePanelDisposesEveryNameLabel()
        {
            PropertiesCollection group = new PropertiesCollection(SoftwareVersionType.NONE, "G", "G", true);
            foreach (string name in new[] { "A", "B", "C", "D" })
                group.addProperty(new StringProperty("", name));
            using (PropertiesPanel panel = new PropertiesPanel(SoftwareVersionType.NONE))
            {
                panel.setPropertiesCollection(group, false);
                panel.build();
                // The name labels are collected before ClearItems, so they can still be checked
                // for disposal after the panel drops them.
                List<Control> names = Gui.All<TableLayoutPanel>(panel).First().Controls.Cast<Control>().ToList();
                panel.ClearItems(true);
                Assert.Equal(4, names.Count(c => c.IsDisposed));
            }
        }

        [Fact]
        public void ChoiceListsComeBackFromTheirSavedLine()
        {
            StringParsingRuleProperty rule = new StringParsingRuleProperty("[Gene]", "Rule", null, new[] { "[Gene]", "[Protein]" });
            // The choices survive ToString and parseNew, and the names are sorted because their
            // order is not checked.
            Assert.Equal(new[] { "[Gene]", "[Protein]" }, StringParsingRuleProperty.parseNew(rule.ToString()).getChoices().Select(c => c.Name).OrderBy(n => n));
            StringChoiceProperty column = new StringChoiceProperty("mz", "Column", null, new[] { "mz" });
            Assert.Equal(new object[] { "mz" }, StringChoiceProperty.parseNew(column.ToString()).getChoices());
        }

        [Fact]
        public void AValueSetOverNullAndColumnsGivenAgainAreKept()
        {
            StringProperty name = new StringProperty(null, "Name");
            // A property built with null accepts a value from the UI and reports true.
            Assert.True(name.setFromUI("x"));
            Assert.Equal("x", name.get());

            StringAutoFillGridViewProperty ids = new StringAutoFillGridViewProperty("", "Ids");
            Dictionary<string, List<string>> columns = new Dictionary<string, List<string>> { { "Name", new List<string> { "x" } } };
            ids.setPossibleChoices(new List<string> { "1" }, columns);
            // The same columns given twice must leave one column, not a duplicate.
            ids.setPossibleChoices(new List<string> { "1" }, columns);
            Assert.Single(ids.getColumns());
        }
    }
}

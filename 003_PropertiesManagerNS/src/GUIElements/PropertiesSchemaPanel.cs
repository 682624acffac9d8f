/*
 * A schema selector panel lists the settings profiles found in the default profile's schemas
 * directory and lets the user pick, save, save as, remove, import, export and mark one as default.
 * A tree selection change first passes through FileList_SelectedNodeChanging, which asks
 * LoosingFocus to settle unsaved edits. FileList_SelectedNodeChanged then sets selectedSchema,
 * raises SelectionChanged and refreshes the link states. The link handlers all act on the shared
 * selectedSchema field, and profile_ValueChanged keeps Save and Export in step with edits. Save as
 * swaps the link column for an inline name box; OK writes, reloads and reselects, while Cancel
 * restores the links.
 */
using GuiTemplates;
using GuiTemplates.Properties;
using GuiTemplates.VersionedContextMenuControls;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Telerik.WinControls;
using Telerik.WinControls.UI;
using Telerik.WinControls.UI.Docking;

namespace PropertiesManagerNS.GUIElements {
	public class PropertiesSchemaPanel : SplitPanelTemplate {
		/// <summary>
		/// Raised from FileList_SelectedNodeChanged with the newly selected profile, so subscribers
		/// receive the profile object that the links now act on.
		/// </summary>
		public event SelectionChangedEventHandler SelectionChanged;
		protected virtual void OnSelectionChanged(SelectionChangedEventArgs e)
		{
			if (SelectionChanged != null)
			{
				SelectionChanged(this, e);
			}
		}
		/// <summary>
		/// Profile given to the constructor; its runtime type decides which files count as valid
		/// schemas, and its schemas directory is where the list is read from and imports are copied
		/// to.
		/// </summary>
		private AbstractPropertiesProfile defaultSchema;
		/// <summary>
		/// Profile of the selected node, or defaultSchema when no node is selected; Save, Save as
		/// and Export all operate on it.
		/// </summary>
		private AbstractPropertiesProfile selectedSchema;
		/// <summary>
		/// Bare schema name (without the " (default)" suffix) that gets the default marker; read
		/// from the manager in init and replaced by setDefaultSchemaName.
		/// </summary>
		private String defaultSchemaName;
		/// <summary>
		/// When true, the link panel is never added, LoosingFocus never prompts and removal is
		/// ignored.
		/// </summary>
		private bool readonlyMode;

		private FlowLayoutPanel buttonPanel = new FlowLayoutPanel();
		private LinkLabelTemplate saveAsLink = new LinkLabelTemplate("Save as...");
		private LinkLabelTemplate saveLink = new LinkLabelTemplate("Save");
		private LinkLabelTemplate removeSchemaLink = new LinkLabelTemplate("Remove");
		private LinkLabelTemplate importSchemaLink = new LinkLabelTemplate("Import schema...");
		private LinkLabelTemplate exportSchemaLink = new LinkLabelTemplate("Export schema...");
		/// <summary>
		/// The Keys.D shortcut is matched by hand in fileList_KeyDown, and only while this item is
		/// in the context menu.
		/// </summary>
		private VersionedMenuItem setDefaultItem = new VersionedMenuItem("Set as default", EnvironmentVariables.SoftwareVersionType.ALL, Keys.D, true, false, false);
		private VersionedContextMenu schemaContextMenu = new VersionedContextMenu(EnvironmentVariables.SoftwareVersionType.ALL);
		private RadTreeView fileList = new RadTreeView();

		/// <summary>
		/// init runs before defaultSchema is assigned here, but init assigns the same profile
		/// itself before anything reads it.
		/// </summary>
		public PropertiesSchemaPanel(AbstractPropertiesProfile profile, bool readonlyMode)
		{
			this.readonlyMode = readonlyMode;
			init(profile);
			defaultSchema = profile;
		}

		internal Color SplitElementColor
		{
			get
			{
				return SplitPanelElement.Border.ForeColor;
			}
			set
			{
				SplitPanelElement.Border.ForeColor = value;
			}
		}

		private void init(AbstractPropertiesProfile profile)
		{
			// The profile is registered with the manager first so that the default-name lookup on
			// the next line has an entry to read.
			DefaultSettingsSchemaManager.AddOrRefreshEntry(profile);
			defaultSchemaName = DefaultSettingsSchemaManager.GetDefaultSchemaName(profile);

			Padding = new Padding(1);

			// The click handler is wired either way, but the item is reachable only through the
			// menu or the shortcut, and both need it to be in the menu.
			if (DefaultSettingsSchemaManager.IsInitialized)
			{
				schemaContextMenu.TryAdd(setDefaultItem);
			}
			setDefaultItem.Click += SetDefaultItem_Click;
			//MAIN PANEL SETUP...
			RadPanel panel = new RadPanel();

			//File List Selection Panel;
			RadLabel heading = new RadLabel();

			VerticalScroll.Enabled = true;

			SplitElementColor = TemplateColors.BORDER_DARK;

			//split menu initialisation...
			SizeInfo.SizeMode = SplitPanelSizeMode.Relative;
			// The split takes 15% of the width, clamped by the limits below; for example, at 1000
			// px 150 px is kept, while at 2000 px the 300 px result is capped at 240.
			SizeInfo.RelativeRatio = new SizeF(0.15f, 0.9f);
			SizeInfo.MaximumSize = new Size(240, 0);
			SizeInfo.MinimumSize = new Size(140, 0);

			defaultSchema = profile;
			selectedSchema = profile;

			SplitPanelElement.BackColor = Color.White;



			#region Schema List Box Setup and Initialization...

			buttonPanel.FlowDirection = FlowDirection.TopDown;
			buttonPanel.Dock = DockStyle.Fill;
			//Set paddings for LinkLabels to improve selection
			saveAsLink.Padding = new Padding(0, 5, 0, 5);
			saveLink.Padding = new Padding(0, 5, 0, 5);
			importSchemaLink.Padding = new Padding(0, 5, 0, 5);
			exportSchemaLink.Padding = new Padding(0, 5, 0, 5);
			removeSchemaLink.Padding = new Padding(0, 5, 0, 5);

			fileList.Padding = new Padding(0);
			panel.Height = 300;

			fileList.KeyDown += fileList_KeyDown;

			fileList.TreeViewElement.BorderBoxStyle = Telerik.WinControls.BorderBoxStyle.FourBorders;
			fileList.TreeViewElement.BorderLeftWidth = 0;
			fileList.TreeViewElement.BorderBottomWidth = 0;
			fileList.TreeViewElement.BorderRightWidth = 0;
			fileList.TreeViewElement.BorderTopColor = TemplateColors.BORDER_LIGHT;
			fileList.MouseUp += FileList_MouseUp;

			//link button SETUP...
			saveAsLink.Click += new EventHandler(saveAsButton_Click);
			saveLink.Click += new EventHandler(saveLink_Click);
			removeSchemaLink.Click += new EventHandler(removeButton_Click);
			importSchemaLink.Click += new EventHandler(importSchemaLink_Click);
			exportSchemaLink.Click += new EventHandler(exportSchemaLink_Click);

			// Initial link states come from the constructor's profile;
			// FileList_SelectedNodeChanged recomputes them for every selection. Export needs an
			// editable profile with no pending changes.
			removeSchemaLink.Visible = defaultSchema.isEditable();
			saveLink.Visible = defaultSchema.isEditable();
			saveLink.Enabled = defaultSchema.Changed;
			exportSchemaLink.Enabled = defaultSchema.isEditable() && !defaultSchema.Changed;

			initButtonPanel();

			//file list label init...
			heading.Text = "Schemas";
			heading.Dock = DockStyle.Top;
			heading.AutoSize = false;
			heading.Padding = new Padding(4, 1, 1, 1);
			heading.TextAlignment = ContentAlignment.MiddleLeft;
			heading.Height = 23;
			#endregion



			#region Split panel GUI Elements Setup 

			Dock = DockStyle.Left;

			// Only profiles that allow user schemas get the tree and links; otherwise an empty
			// borderless panel fills the area.
			if (defaultSchema.allowUserSchemas())
			{
				// Removing before adding leaves a single subscription, so one change never runs
				// the handler twice.
				defaultSchema.ValueChanged -= profile_ValueChanged;
				defaultSchema.ValueChanged += profile_ValueChanged;

				buildFileList();
				RadPanel radPanel1 = new RadPanel();
				radPanel1.PanelElement.PanelBorder.BoxStyle = BorderBoxStyle.FourBorders;
				radPanel1.PanelElement.PanelBorder.LeftWidth = 0;
				radPanel1.PanelElement.PanelBorder.RightWidth = 0;
				radPanel1.PanelElement.PanelBorder.BottomWidth = 0;
				radPanel1.PanelElement.PanelBorder.TopColor = TemplateColors.BORDER_LIGHT;
				radPanel1.Padding = new Padding(1, 1, 0, 0);
				radPanel1.Dock = DockStyle.Bottom;
				radPanel1.Height = 150;
				radPanel1.Controls.Add(buttonPanel);
				// buildFileList already reattached SelectedNodeChanged, so this removal is what
				// keeps it from being subscribed twice. Changing is only hooked here, so the
				// initial selection skips LoosingFocus.
				fileList.SelectedNodeChanged -= FileList_SelectedNodeChanged;
				fileList.SelectedNodeChanged += FileList_SelectedNodeChanged;
				fileList.SelectedNodeChanging -= FileList_SelectedNodeChanging;
				fileList.SelectedNodeChanging += FileList_SelectedNodeChanging;
				fileList.TreeViewElement.ImageAlignment = System.Drawing.ContentAlignment.MiddleRight;
				fileList.TreeViewElement.ShowExpandCollapse = false;
				fileList.Dock = DockStyle.Fill;
				panel.Dock = DockStyle.Fill;

				Controls.Add(panel);
				// In read-only mode the save/remove/import/export column is never shown.
				if (!readonlyMode)
				{
					Controls.Add(radPanel1);
				}
				panel.PanelElement.PanelBorder.Width = 0;
				panel.Controls.Add(fileList);
				panel.Controls.Add(heading);
				panel.Padding = new Padding(0);
			}
			else
			{
				RadPanel panelPanel = new RadPanel();
				panelPanel.Dock = DockStyle.Fill;
				panelPanel.PanelElement.PanelBorder.Width = 0;

				Controls.Add(panelPanel);
			}
			#endregion
		}

		/// <summary>
		/// Selects by exact name and does nothing if no node matches; unlike the profile overload
		/// it never adds a node.
		/// </summary>
		internal void setSelectedSchema(String schemaName)
		{
			RadTreeNode node = getNodeByName(schemaName);

			if (node != null)
			{
				fileList.SelectedNode = node;
			}
		}
		/// <summary>
		/// Adopts a profile that was just written or imported. An existing node with the same name
		/// gets the new object; otherwise a node is added and the list re-sorted.
		/// </summary>
		public void setSelectedSchema(AbstractPropertiesProfile profile)
		{
			RadTreeNode node = getNodeByName(profile.getSchemaName());

			if (node != null)
			{
				((SchemaNode)node).setProfile(profile);
				// When the node is already selected, the changed handler is called directly so
				// that selectedSchema, the link states and the ValueChanged subscription move to
				// the new object.
				if (fileList.SelectedNode == node) FileList_SelectedNodeChanged(fileList, new RadTreeViewEventArgs(node));
			}
			else
			{
				node = new SchemaNode(profile);
				fileList.Nodes.Add(node);
				fileList.Sort();
			}

			fileList.SelectedNode = node;
		}

		/// <summary>
		/// Linear scan over top-level nodes, returning the first whose schema name matches exactly,
		/// character by character and case-sensitively.
		/// </summary>
		private RadTreeNode getNodeByName(String nodeName)
		{
			if (fileList.Nodes != null && fileList.Nodes.Count != 0)
			{
				foreach (RadTreeNode node in fileList.Nodes)
				{
					if (node is SchemaNode && ((SchemaNode)node).getSchemaName().SequenceEqual(nodeName))
					{
						return node;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// The profile persists its own default status; setDefaultSchemaName then updates the
		/// manager entry and the "(default)" labels.
		/// </summary>
		private void SetDefaultItem_Click(object sender, EventArgs e)
		{
			if (fileList.SelectedNode != null && fileList.SelectedNode is SchemaNode)
			{
				AbstractPropertiesProfile profile = ((SchemaNode)fileList.SelectedNode).AnalysisProfile;
				profile.setAsDefaultSchema();

				setDefaultSchemaName(profile.getSchemaName());
			}
		}

		/// <summary>
		/// The context menu opens only on a right-button release while a schema is selected.
		/// </summary>
		private void FileList_MouseUp(object sender, MouseEventArgs e)
		{
			if (fileList.SelectedNode != null && fileList.SelectedNode is SchemaNode)
			{
				if (e.Button == MouseButtons.Right)
				{
					schemaContextMenu.Show(fileList, e.Location);
				}
			}
		}

		/// <summary>
		/// The save dialog is pre-filled with the schema name, and the selected profile is written
		/// to the chosen path; the dialog is disposed whether or not the user confirmed.
		/// </summary>
		private void exportSchemaLink_Click(object sender, EventArgs e)
		{
			SaveFileDialog dialog = SmartFileDialog.getSaveFileDialog("ExportSettingsSchema");
			dialog.Filter = "Settings Schema (*.prop)|*.prop";
			dialog.FileName = this.selectedSchema.getSchemaName();
			if (dialog.ShowDialog(this.FindForm()) == DialogResult.OK)
			{
				this.selectedSchema.saveAs(dialog.FileName);
			}
			dialog.Dispose();
		}

		/// <summary>
		/// Returns true only when the file exists, loads, and reports that it is not editable; a
		/// missing file, or an exception from isEditable, yields false.
		/// </summary>
		private bool isLocked(String path)
		{
			if (File.Exists(path))
			{
				AbstractPropertiesProfile p = AbstractPropertiesProfile.load(path);
				try
				{
					// Returning from inside try still leaves the method; the catch only turns an
					// isEditable exception into the final false.
					return !p.isEditable();
				}
				catch { }
			}
			return false;
		}

		/// <summary>
		/// Validates the chosen file before copying it anywhere, so an invalid or wrongly typed
		/// schema never lands in the schemas directory.
		/// </summary>
		private void importSchemaLink_Click(object sender, EventArgs e)
		{
			OpenFileDialog dialog = SmartFileDialog.getOpenFileDialog("ImportSettingsSchema");
			dialog.Filter = "Settings Schema (*.prop)|*.prop";

			if (dialog.ShowDialog(this.FindForm()) == DialogResult.OK)
			{
				String schemasDir = defaultSchema.getSchemasDir();
				FileInfo schemaFile = new FileInfo(dialog.FileName);
				// The copy keeps the source file name; for example, importing a file named
				// Fast.prop produces schemasDir + "/Fast.prop".
				String path = schemasDir + "/" + schemaFile.Name;

				// A null result means the file is not a valid schema of the expected type. A
				// non-null result whose concrete type differs from defaultSchema's gets a message
				// naming what it actually is.
				AbstractPropertiesProfile p = AbstractPropertiesProfile.load(dialog.FileName, getDefaultSchemaType());
				if (p == null)
				{
					showInvalidSchemaMessage();
				}
				else if (!p.GetType().FullName.Equals(defaultSchema.GetType().FullName))
				{
					showInvalidSchemaMessage(p);
				}
				else
				{
					// Without an existing file of that name the import goes ahead without asking.
					DialogResult result = DialogResult.Yes;

					if (File.Exists(path))
					{
						result = RadMessageBox.Show(this, "A schema with this name already exists.\nDo you want to overwrite the existing schema?", "Schema already exists", MessageBoxButtons.YesNo, RadMessageIcon.Info);
					}

					if (result == DialogResult.Yes)
					{
						// Overwrite is true because the user has already agreed to replace an
						// existing file; a file already in the schemas directory is not copied onto itself.
						if (!Path.GetFullPath(dialog.FileName).Equals(Path.GetFullPath(path), StringComparison.OrdinalIgnoreCase))
							File.Copy(dialog.FileName, path, true);
						// The profile is reloaded from the copy so the node points at the file in
						// the schemas directory rather than the source.
						p = AbstractPropertiesProfile.load(path, getDefaultSchemaType());
						setSelectedSchema(p);
					}
				}
			}
			dialog.Dispose();
		}

		/// <summary>
		/// Marshals to the UI thread when needed. With a profile passed in, the text becomes
		/// "...valid 'A' but a 'B' settings schema."
		/// </summary>
		private void showInvalidSchemaMessage(AbstractPropertiesProfile imported = null)
		{

			if (this.InvokeRequired)
			{
				this.Invoke(new Action<AbstractPropertiesProfile>(showInvalidSchemaMessage), imported);
				return;
			}
			String message = "The selected file does not contain a valid '" + defaultSchema.getName() + "'";

			if (imported != null)
			{
				message += " but a '" + imported.getName() + "'";
			}
			message += " settings schema.";

			RadMessageBox.Show(this, message, "Schema Invalid", MessageBoxButtons.OK, RadMessageIcon.Info);
		}

		/// <summary>
		/// Used as the expected type when loading imports; null only when no default profile is
		/// set.
		/// </summary>
		private System.Type getDefaultSchemaType()
		{
			if (defaultSchema == null)
			{
				return null;
			}
			return defaultSchema.GetType();
		}

		/// <summary>
		/// Cancelling here keeps the current node selected whenever LoosingFocus refuses to give up
		/// the selection.
		/// </summary>
		private void FileList_SelectedNodeChanging(Object sender, RadTreeViewCancelEventArgs e)
		{
			e.Cancel = !LoosingFocus();
		}

		/// <summary>
		/// Returns whether the current schema may be left, prompting only outside read-only mode
		/// and only when there are unsaved changes.
		/// </summary>
		public bool LoosingFocus()
		{

			bool changeSelection = true;
			if (!readonlyMode && fileList.SelectedNode != null && selectedSchema != null && selectedSchema.Changed)
			{
				DialogResult result = RadMessageBox.Show(this.FindForm(), "Do you want to save the changes you made to '" + fileList.SelectedNode.Text + "'?", "Unsaved changes", MessageBoxButtons.YesNoCancel, RadMessageIcon.Question);

				// Yes on an editable schema saves in place. Yes on a locked schema opens the Save
				// as box and blocks the move, since it cannot be overwritten. Cancel blocks the
				// move.
				if (result == DialogResult.Yes && selectedSchema.isEditable())
				{
					selectedSchema.save();
				}
				else if (result == DialogResult.Yes && !selectedSchema.isEditable())
				{
					saveAsButton_Click(null, null);
					changeSelection = false;
				}
				else if (result == DialogResult.Cancel)
				{
					changeSelection = false;
				}
				else if (result == DialogResult.No)
				{
					((SchemaNode)fileList.SelectedNode).ReloadSchema();
					// ReloadSchema replaces the node's profile object, so the changed handler is
					// rerun to repoint selectedSchema and listeners at the reloaded, unedited
					// copy.
					FileList_SelectedNodeChanged(fileList, new RadTreeViewEventArgs(fileList.SelectedNode));
				}
			}
			return changeSelection;
		}

		/// <summary>
		/// Rebuilds the node list from the valid schema files, keeping the previous selection by
		/// name. The changed event is unhooked so clearing and refilling do not fire selection
		/// logic.
		/// </summary>
		private void buildFileList()
		{
			String schemasDir = defaultSchema.getSchemasDir();
			String currentSelectedName = fileList.SelectedNode != null ? fileList.SelectedNode.Text : null;
			this.fileList.SelectedNodeChanged -= FileList_SelectedNodeChanged;
			fileList.Nodes.Clear();

			SchemaNode newSelectedNode = null;
			SchemaNode defaultSchemaNode = null;
			SchemaNode firstSchemaNode = null;

			if (schemasDir != null && Directory.Exists(schemasDir))
			{
				AbstractPropertiesProfile[] profiles = AbstractPropertiesProfile.getValidSchemaList(schemasDir, defaultSchema.GetType());
				// The order comes from the profiles' own comparison; only the factory schema is
				// moved afterwards.
				Array.Sort(profiles);

				for (int i = 0; i < profiles.Length; i++)
				{
					SchemaNode tmpNode = new SchemaNode(profiles[i]);

					if (firstSchemaNode == null)
					{
						firstSchemaNode = tmpNode;
					}
					String name = profiles[i].getSchemaName();
					// Precedence: the previously selected name wins; the stored default name
					// applies only when nothing was selected before; the first node is the
					// fallback.
					if (currentSelectedName != null && name.Equals(currentSelectedName))
					{
						newSelectedNode = tmpNode;
					}
					// The factory schema node is remembered here so it can be moved to the top
					// after the loop.
					if (name.Equals(DefaultSettingsSchemaManager.BGSFACTORY_SCHEMA_NAME))
					{
						defaultSchemaNode = tmpNode;
					}
					if (name.Equals(defaultSchemaName) && currentSelectedName == null)
					{
						newSelectedNode = tmpNode;
					}
					fileList.Nodes.Add(tmpNode);
				}
			}

			if (newSelectedNode == null)
			{
				newSelectedNode = firstSchemaNode;
			}

			if (defaultSchemaNode != null)
			{
				fileList.Nodes.Remove(defaultSchemaNode);
				fileList.Nodes.Insert(0, defaultSchemaNode);
			}

			// Reattached before assigning SelectedNode so the handler runs for the initial
			// selection and sets selectedSchema.
			this.fileList.SelectedNodeChanged += FileList_SelectedNodeChanged;
			this.fileList.SelectedNode = newSelectedNode;
			// The new nodes start without markers, so the default label is reapplied to them.
			setDefaultSchemaName(defaultSchemaName);
		}


		/// <summary>
		/// Restores the five links in fixed order after Save as replaced them; in read-only mode
		/// the column stays empty.
		/// </summary>
		public void initButtonPanel()
		{
			if (!readonlyMode)
			{
				buttonPanel.Controls.Clear();
				buttonPanel.Controls.Add(saveAsLink);
				buttonPanel.Controls.Add(saveLink);
				buttonPanel.Controls.Add(removeSchemaLink);
				buttonPanel.Controls.Add(importSchemaLink);
				buttonPanel.Controls.Add(exportSchemaLink);
			}
		}

		/// <summary>
		/// After saving there are no pending changes, so Save is disabled and Export becomes
		/// available.
		/// </summary>
		private void saveLink_Click(object sender, EventArgs e)
		{
			selectedSchema.save();
			saveLink.Enabled = false;
			this.exportSchemaLink.Enabled = true;
		}

		/// <summary>
		/// Keeps Save as and Remove around the inline name box; Save, Import and Export stay hidden
		/// until initButtonPanel restores them.
		/// </summary>
		private void saveAsButton_Click(object sender, EventArgs e)
		{
			buttonPanel.Controls.Clear();
			buttonPanel.Controls.Add(saveAsLink);

			RadPanel inputPanel = buildInputBoxPanel();
			inputPanel.Width = buttonPanel.Width - 5;
			buttonPanel.Controls.Add(inputPanel);

			buttonPanel.Controls.Add(removeSchemaLink);
			input.Focus();
		}

		/// <summary>
		/// Also reached through the Delete key. remove() returning false is reported as permission
		/// denied; on success the node is dropped and the default is selected.
		/// </summary>
		private void removeButton_Click(object sender, EventArgs e)
		{
			if (selectedSchema != null && fileList.SelectedNode != null && !readonlyMode)
			{
				if (selectedSchema.remove())
				{
					fileList.SelectedNode.Remove();
					// Moves the selection off the removed node so selectedSchema is refreshed from
					// a node still in the list.
					selectDefaultSchema();
				}
				else
				{
					RadMessageBox.Show(this.FindForm(), "This schema can not be changed.", "Permission Denied", MessageBoxButtons.OK, RadMessageIcon.Info);
				}
			}
		}

		/// <summary>
		/// Null or empty names are ignored. Otherwise the manager entry is updated and every node
		/// is relabelled, with a case-insensitive match on the bare schema name.
		/// </summary>
		public void setDefaultSchemaName(String schemaName)
		{
			if (!String.IsNullOrEmpty(schemaName))
			{
				defaultSchemaName = schemaName;
				DefaultSettingsSchemaManager.AddOrRefreshEntry(defaultSchema, schemaName);
				// The foreach casts each node to SchemaNode, which holds because only SchemaNode
				// instances are added to the list.
				foreach (SchemaNode node in fileList.Nodes)
				{
					if (node.AnalysisProfile.getSchemaName().Equals(schemaName, StringComparison.OrdinalIgnoreCase))
					{
						node.IsDefault = true;
					}
					else
					{
						node.IsDefault = false;
					}
				}
			}
		}
		/// <summary>
		/// Tree node bound to one profile; a lock icon marks schemas that are not editable, and
		/// Text carries the name plus any default suffix.
		/// </summary>
		private class SchemaNode : RadTreeNode
		{
			/// <summary>
			/// Icons are converted once and shared by all nodes.
			/// </summary>
			private static Image LOCKED_ICON = Resources.tree_lock.ToBitmap();
			private static Image EMPTY_ICON = Resources.tree_empty.ToBitmap();
			private bool isDefault;
			private AbstractPropertiesProfile profile;

			public SchemaNode(AbstractPropertiesProfile profile) : base(profile.getSchemaName())
			{
				this.profile = profile;
				if (this.profile.isEditable())
				{
					Image = EMPTY_ICON;
				}
				else
				{
					Image = LOCKED_ICON;
				}
			}

			/// <summary>
			/// Setting this rewrites Text, so the visible label of the default node differs from
			/// its schema name.
			/// </summary>
			public bool IsDefault
			{
				get { return isDefault; }
				set
				{
					isDefault = value;
					if (isDefault)
					{
						Text = AnalysisProfile.getSchemaName() + " (default)";
					}
					else
					{
						Text = AnalysisProfile.getSchemaName();
					}
				}
			}

			/// <summary>
			/// reload returns a new profile object that replaces the old one; callers must re-read
			/// AnalysisProfile afterwards.
			/// </summary>
			public void ReloadSchema()
			{
				profile = profile.reload();
			}

			public AbstractPropertiesProfile AnalysisProfile
			{
				get
				{
					return profile;
				}
			}

			public String getSchemaName()
			{
				return profile.getSchemaName();
			}

			/// <summary>
			/// Swaps the profile without touching icon or label text.
			/// </summary>
			internal void setProfile(AbstractPropertiesProfile profile)
			{
				this.profile = profile;
			}
		}
		/// <summary>
		/// Selects the node whose name matches defaultSchemaName ignoring case, the last match
		/// winning. If none matches, it tries the default destination's file name without
		/// extension.
		/// </summary>
		public void selectDefaultSchema()
		{
			SchemaNode defaultNode = null;
			foreach (SchemaNode node in fileList.Nodes)
			{
				if (node.AnalysisProfile.getSchemaName().Equals(defaultSchemaName, StringComparison.OrdinalIgnoreCase))
				{
					defaultNode = node;
				}
			}
			if (defaultNode == null)
			{
				// For example, a destination ending in "/Standard.prop" is looked up as
				// "Standard", exactly and case-sensitively; if that also fails, nothing is
				// selected.
				defaultNode = (SchemaNode)getNodeByName(Path.GetFileNameWithoutExtension(defaultSchema.defaultDestination()));
			}
			if (defaultNode != null)
			{
				fileList.SelectedNode = defaultNode;
			}
		}

		/// <summary>
		/// Returns null when nothing is selected.
		/// </summary>
		public AbstractPropertiesProfile getSelectedProfile()
		{
			if (fileList.SelectedNode != null && fileList.SelectedNode is SchemaNode)
			{
				return ((SchemaNode)fileList.SelectedNode).AnalysisProfile;
			}
			return null;
		}

		/// <summary>
		/// The getter returns the node Text, which includes " (default)" on the default node. The
		/// setter matches the bare schema name ignoring case and ignores empty or unknown values.
		/// </summary>
		public String SelectedSchema
		{
			get
			{

				if (fileList.SelectedNode != null)
				{
					return fileList.SelectedNode.Text;
				}

				return null;
			}
			set
			{
				if (!String.IsNullOrEmpty(value))
				{
					SchemaNode node = (SchemaNode)fileList.Nodes.FirstOrDefault(x => ((SchemaNode)x).AnalysisProfile.getSchemaName().Equals(value, StringComparison.OrdinalIgnoreCase));
					if (node != null)
					{
						fileList.SelectedNode = node;
					}
				}
			}
		}

		/// <summary>
		/// Runs after LoosingFocus has allowed the move, or directly when a profile object is
		/// replaced.
		/// </summary>
		private void FileList_SelectedNodeChanged(object sender, RadTreeViewEventArgs e)
		{
			RadTreeNode node = e.Node;
			// A null node falls back to defaultSchema, so the dereferences below always have a
			// profile.
			this.selectedSchema = node != null ? ((SchemaNode)node).AnalysisProfile : defaultSchema;
			if (selectedSchema != null)
			{
				OnSelectionChanged(new SelectionChangedEventArgs(selectedSchema));
			}

			removeSchemaLink.Visible = selectedSchema.isEditable();
			saveLink.Visible = selectedSchema.isEditable();
			this.exportSchemaLink.Enabled = selectedSchema.isEditable() && !selectedSchema.Changed;
			this.saveLink.Enabled = selectedSchema.Changed;
			// The subscription moves to the newly selected profile, and removing first prevents a
			// double subscription when the same profile is selected again.
			this.selectedSchema.ValueChanged -= profile_ValueChanged;
			this.selectedSchema.ValueChanged += profile_ValueChanged;
		}

		/// <summary>
		/// A profile sender becomes selectedSchema, then Save visibility and enablement and Export
		/// enablement follow its editable and changed state.
		/// </summary>
		private void profile_ValueChanged(object sender, ValueChangedEventArgs e)
		{
			AbstractPropertiesProfile se = this.selectedSchema;
			if (sender != null && sender is AbstractPropertiesProfile)
			{
				se = (AbstractPropertiesProfile)sender;
				this.selectedSchema = se;
			}
			saveLink.Visible = se.isEditable();
			this.saveLink.Enabled = se.Changed;
			this.exportSchemaLink.Enabled = se.isEditable() && !se.Changed;
		}

		/// <summary>
		/// Delete removes the selected schema; the D shortcut sets the default only when that item
		/// was added to the menu.
		/// </summary>
		private void fileList_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyData == Keys.Delete)
			{
				removeButton_Click(null, null);
			}
			else if (e.KeyData == setDefaultItem.Shortcut && schemaContextMenu.Items.Contains(setDefaultItem))
			{
				setDefaultItem.PerformClick();
			}
		}


		/// <summary>
		/// Builds the inline name box: the shared input fills a 40 px panel above a 20 px strip
		/// with Cancel on the left and OK on the right.
		/// </summary>
		private RadPanel buildInputBoxPanel()
		{
			BorderlessPanel panel = new BorderlessPanel();
			panel.Padding = new Padding(1);

			LinkLabelTemplate okButton = new LinkLabelTemplate("OK");
			LinkLabelTemplate cancelButton = new LinkLabelTemplate("Cancel");
			okButton.Click += new EventHandler(okButton_Click);
			cancelButton.Click += new EventHandler(cancelButton_Click);

			panel.Height = 40;
			okButton.Width = 23;
			input.Text = "New Schema";
			input.Dock = DockStyle.Fill;
			// The same input instance is reused on every Save as, so removing first stops Enter
			// and Escape from firing twice.
			input.KeyDown -= input_KeyDown;
			input.KeyDown += input_KeyDown;
			BorderlessPanel lowerPanel = new BorderlessPanel();
			lowerPanel.Dock = DockStyle.Bottom;
			lowerPanel.Height = 20;

			okButton.Dock = DockStyle.Right;
			okButton.AutoSize = false;
			okButton.TextAlign = ContentAlignment.MiddleRight;
			cancelButton.AutoSize = false;
			cancelButton.TextAlign = ContentAlignment.MiddleLeft;
			cancelButton.Dock = DockStyle.Left;
			lowerPanel.Controls.Add(okButton);
			lowerPanel.Controls.Add(cancelButton);

			panel.Controls.Add(input);
			panel.Controls.Add(lowerPanel);

			return panel;
		}

		/// <summary>
		/// Enter confirms and Escape cancels, mirroring the OK and Cancel links.
		/// </summary>
		private void input_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
			{
				okButton_Click(null, null);
			}
			else if (e.KeyCode == Keys.Escape)
			{
				cancelButton_Click(null, null);
			}
		}

		/// <summary>
		/// A single text box shared by all Save as sessions; its text is reset to "New Schema" each
		/// time the box is built.
		/// </summary>
		private RadTextBox input = new RadTextBox();
		/// <summary>
		/// The target is schemasDir + "/" + text + ".prop"; for example, "New Schema" becomes
		/// ".../New Schema.prop". A locked file of that name is refused, and an existing editable
		/// one needs confirmation. Declining leaves the box open.
		/// </summary>
		private void okButton_Click(object sender, EventArgs e)
		{
			AbstractPropertiesProfile p = selectedSchema;
			String fileName = p.getSchemasDir() + "/" + input.Text + ".prop";

			if (!isLocked(fileName))
			{
				bool doSave = true;
				if (File.Exists(fileName))
				{
					doSave = RadMessageBox.Show(this.FindForm(), "Do you want to overwrite the existing schema: '" + input.Text + "'?", "Overwrite Schema", MessageBoxButtons.YesNo, RadMessageIcon.Question) == DialogResult.Yes;
				}
				if (doSave)
				{
					initButtonPanel();
					p.saveAs(fileName);
					// Reloading from the new file gives the node a profile bound to that path, so
					// later saves go to the copy.
					p = AbstractPropertiesProfile.load(fileName);
					setSelectedSchema(p);
				}
			}
			else
			{
				RadMessageBox.Show(this.FindForm(), "A not editable schema with this name already exists!", "Permission Denied", MessageBoxButtons.OK, RadMessageIcon.Info);
			}
		}

		/// <summary>
		/// Discards the typed name and restores the link column without saving anything.
		/// </summary>
		private void cancelButton_Click(object sender, EventArgs e)
		{
			initButtonPanel();
		}
	}
}

/*
 * Builds an editor view for one properties profile: an optional schema picker, a tree of the
 * profile's property collections and a panel that edits the selected collection, laid out side by
 * side in a split container. rebuild turns the current profile into tree nodes, nesting each
 * collection under folders taken from its backslash-separated display name. Selecting a collection
 * node loads it into the shared PropertiesPanel. Choosing another schema disposes the current
 * profile, replaces it and rebuilds the tree. readonlyMode greys out and locks every collection
 * except those whose grouping key is in readonlyOverrideExceptions.
 */
using System;
using System.Collections.Generic;
using Telerik.WinControls.UI;
using System.Drawing;
using System.Windows.Forms;
using GuiTemplates;
using PropertiesManagerNS.PropertyItems;
using System.Linq;

namespace PropertiesManagerNS.GUIElements
{

    /// <summary>
    /// This class groups an optional schema panel, a tree of property groups and the properties panel
    /// into a tab item.
    /// </summary>
    public class PropertiesProfileTabPanel : NoInternalBordersPanel
    {
        /// <summary>
        /// These controls exist from construction: the constructor puts tree and propPanel into
        /// split panels, and propPanel hosts propertiesPanel.
        /// </summary>
        SplitContainerTemplate splitContainer = new SplitContainerTemplate(Orientation.Vertical);
        RadTreeView tree = new RadTreeView();
        RadPanel propPanel = new RadPanel();
        

        private bool readonlyMode;
        private bool allowCreatingSchemas;
        private PropertiesSchemaPanel schemaPanel;
        private EnvironmentVariables.SoftwareVersionType softwareVersion = EnvironmentVariables.SoftwareVersionType.NOT_SET;
        /// <summary>
        /// Holds grouping keys of collections that stay editable while readonlyMode is set; the
        /// constructor replaces null with an empty set.
        /// </summary>
        private HashSet<String> readonlyOverrideExceptions;
        /// <summary>
        /// Holds grouping keys of collections that rebuild leaves out of the tree; a set given to
        /// the constructor replaces this empty one.
        /// </summary>
        HashSet<String> exclusionList = new HashSet<string>();
        private Color splitterColor = TemplateColors.BORDER_DARK;

        private AbstractPropertiesProfile profile;
        private PropertiesPanel propertiesPanel;
        /// <summary>
        /// Set on each selection of a collection node and stamped as ParentNode on forwarded
        /// PropertyItemCreating events.
        /// </summary>
        private PropertyCollectionNode lastSelecteCollectionNode;
        /// <summary>
        /// Creates the tab panel containing a schema manager and properties editor panel.
        /// </summary>
        public PropertiesProfileTabPanel(AbstractPropertiesProfile profile, EnvironmentVariables.SoftwareVersionType softwareVersion, bool showSchemas, bool allowCreatingSchemas, bool readonlyMode,HashSet<String> readonlyOverrideExceptions=null, HashSet<String> exclusionList = null)
        {
            this.readonlyMode = readonlyMode;
            if (exclusionList != null)
            {
                this.exclusionList = exclusionList;
            }
            this.readonlyOverrideExceptions = readonlyOverrideExceptions != null ? readonlyOverrideExceptions : new HashSet<string>();
            this.allowCreatingSchemas = allowCreatingSchemas;
            this.softwareVersion = softwareVersion;
            this.propertiesPanel = new PropertiesPanel(softwareVersion);
            // Subscribed before any build, so every item the panel creates passes through
            // Panel_PropertyItemCreating.
            propertiesPanel.PropertyItemCreating += Panel_PropertyItemCreating;
            this.profile = profile;
           
            this.PanelElement.PanelBorder.Width = 1;

            this.Dock = DockStyle.Fill;
            this.tree.Dock = DockStyle.Fill;
            this.propPanel.Dock = DockStyle.Fill;
            this.propPanel.Padding = new System.Windows.Forms.Padding(1, 0, 1, 5);
            this.propPanel.BackColor = Color.White;
            this.propPanel.Controls.Add(propertiesPanel);

            this.BackColor = Color.White;
            tree.SelectedNodeChanged += tree_AfterSelect;
            tree.SelectedNodeChanging += tree_BeforeSelect;

            SplitPanel left = new SplitPanel();
            left.Controls.Add(tree);


            SplitPanel mRight = new SplitPanel();
            mRight.Controls.Add(propPanel);

            this.splitContainer.Orientation = Orientation.Vertical;

            // The tree is built here, before any split panel is added; with schemas shown,
            // initSchemaPanel below may replace this profile and build the tree again.
            setPropertiesProfile(profile);


            if (showSchemas)
            {

                // This local shadows the schemaPanel field, which initSchemaPanel has already set.
                SplitPanel schemaPanel = initSchemaPanel();

                schemaPanel.SizeInfo.SizeMode = Telerik.WinControls.UI.Docking.SplitPanelSizeMode.Relative;
                // With schemas the widths are 0.2, 0.2 and 0.6 of the container; without them,
                // tree and editor get 0.25 and 0.75.
                schemaPanel.SizeInfo.RelativeRatio = new SizeF(0.2f, 1f);

                left.SizeInfo.SizeMode = Telerik.WinControls.UI.Docking.SplitPanelSizeMode.Relative;
                left.SizeInfo.RelativeRatio = new SizeF(0.2f, 1f);

                mRight.SizeInfo.SizeMode = Telerik.WinControls.UI.Docking.SplitPanelSizeMode.Relative;
                mRight.SizeInfo.RelativeRatio = new SizeF(0.6f, 1f);

                this.splitContainer.SplitPanels.Add(schemaPanel);
            }
            else
            {
                left.SizeInfo.SizeMode = Telerik.WinControls.UI.Docking.SplitPanelSizeMode.Relative;
                left.SizeInfo.RelativeRatio = new SizeF(0.25f, 1f);

                mRight.SizeInfo.SizeMode = Telerik.WinControls.UI.Docking.SplitPanelSizeMode.Relative;
                mRight.SizeInfo.RelativeRatio = new SizeF(0.75f, 1f);
            }

            // Assigned after the schema panel exists, so the setter colours its splitter as well.
            SplitterColors = TemplateColors.BORDER_DARK;

            // Panels are added in display order: schema picker (if any), tree, editor.
            this.splitContainer.SplitPanels.Add(left);
            this.splitContainer.SplitPanels.Add(mRight);

            this.splitContainer.EnableTheming = false;
            this.splitContainer.Dock = DockStyle.Fill;
            this.Controls.Add(this.splitContainer);

        }



        /// <summary>
        /// A null profile is ignored and the current one kept; otherwise the tab title takes the
        /// profile name and the tree is rebuilt.
        /// </summary>
        public void setPropertiesProfile(AbstractPropertiesProfile profile) {
            if (profile != null) { 
                this.profile = profile;
                this.Text = profile.getName();

                rebuild();
            }
        }
        
        /// <summary>
        /// Setting the colour pushes it to the editor and tree borders, this panel's border and,
        /// once created, the schema panel's splitter.
        /// </summary>
        public Color SplitterColors {
            get { return splitterColor; }
            set { splitterColor = value;
                if (propPanel != null) propPanel.PanelElement.PanelBorder.ForeColor = splitterColor;
                if (tree != null) tree.TreeViewElement.BorderColor = splitterColor;
                this.PanelElement.PanelBorder.ForeColor = splitterColor;
                if (schemaPanel != null) schemaPanel.SplitElementColor = value;
            }
        }

        public event SelectionChangedEventHandler SelectedSchemaChanged;

        public event EventHandler<PropertyCollectionNode> PropertyCollectionNodeAdded;

        public event EventHandler<PropertyCreatingEventArgs> PropertyItemCreating;

        /// <summary>
        /// Declared with new, so this runs only when called through this type; a call through a
        /// base type reference skips clearing the two events.
        /// </summary>
        public new void Dispose()
        {
            PropertyCollectionNodeAdded = null;
            PropertyItemCreating = null;
            base.Dispose();
        }


        /// <summary>
        /// Searches from the single root node that rebuild creates; returns null when the tree is
        /// empty.
        /// </summary>
        public PropertyCollectionNode FindNodeByText(String text)
        {
            if (tree != null && tree.Nodes.Count > 0)
            {
                return recFindNodeByText(text,tree.Nodes[0]);
            }
            return null;
        }

        public PropertyCollectionNode FindNodeByGroupingKey(String key)
        {
            if (tree != null && tree.Nodes.Count > 0)
            {
                return recFindNodeByGroupingKey(key, tree.Nodes[0]);
            }
            return null;
        }

        /// <summary>
        /// Depth-first, parent before children, returning the first PropertyCollectionNode whose
        /// text matches ignoring case; the root and folder nodes are never returned, but their
        /// children are searched.
        /// </summary>
        private PropertyCollectionNode recFindNodeByText(String text, RadTreeNode node)
        {
            if (node != null && node is PropertyCollectionNode && ((PropertyCollectionNode)node).Text.Equals(text, StringComparison.OrdinalIgnoreCase))
            {
                return (PropertyCollectionNode)node;
            }
            else if (node != null)
            {
                foreach (RadTreeNode nextNode in node.Nodes)
                {
                    PropertyCollectionNode found = recFindNodeByText(text, nextNode);
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return null;
        }

     

        /// <summary>
        /// Same search as recFindNodeByText, matching GroupingKey instead of node text.
        /// </summary>
        private PropertyCollectionNode recFindNodeByGroupingKey(String key, RadTreeNode node)
        {
            if (node != null && node is PropertyCollectionNode && ((PropertyCollectionNode)node).GroupingKey.Equals(key, StringComparison.OrdinalIgnoreCase))
            {
                return (PropertyCollectionNode)node;
            }
            else if (node != null)
            {
                foreach (RadTreeNode nextNode in node.Nodes)
                {
                    PropertyCollectionNode found = recFindNodeByGroupingKey(key, nextNode);
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Without a schema panel there is nothing to confirm, so true is returned; otherwise the
        /// schema panel decides.
        /// </summary>
        public bool LoosingFocus()
        {
            return schemaPanel != null?schemaPanel.LoosingFocus():true;
        }

        /// <summary>
        /// Both overloads need the schema panel, which exists only when showSchemas was true.
        /// </summary>
        public void setSelectedSchema(String schemaName)
        {
            schemaPanel.setSelectedSchema(schemaName);
        }

        public void setSelectedSchema(AbstractPropertiesProfile profile)
        {
            schemaPanel.setSelectedSchema(profile);
        }

        public void save()
        {
            profile.save();
        }

        /// <summary>
        /// The schema list is locked when the whole tab is read-only or creating schemas is not
        /// allowed.
        /// </summary>
        private SplitPanelTemplate initSchemaPanel()
        {
            bool readonlMode = this.readonlyMode || !this.allowCreatingSchemas;
            PropertiesSchemaPanel sPanel = new PropertiesSchemaPanel(profile, readonlMode);
            sPanel.SelectionChanged += panel_SelectionChanged;
            schemaPanel = sPanel;
            AbstractPropertiesProfile prof = schemaPanel.getSelectedProfile();
            if (prof != null)
            {
                // The panel's initial selection is applied at once, disposing the constructor's
                // profile; no SelectedSchemaChanged subscriber can exist yet during construction.
                panel_SelectionChanged(schemaPanel, new SelectionChangedEventArgs(prof));
            }
            return sPanel;
        }

        private void panel_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The previous profile is disposed before being replaced, so callers must not keep
            // using it; the items shown for it go first.
            propertiesPanel.ClearItems(false);
            if (profile != null)
                profile.Dispose();
            profile = e.profile;
            // The tree is rebuilt before the event is raised, so handlers already see the new
            // profile's nodes.
            rebuild();
            if (SelectedSchemaChanged != null)
                SelectedSchemaChanged(this, e);
        }

        private void tree_BeforeSelect(object sender, RadTreeViewCancelEventArgs e)
        {
            RadTreeNode focusedNode = tree.SelectedNode;
    
        }


        /// <summary>
        /// Only collection nodes load the editor; folder and root nodes leave it unchanged. The
        /// panel is hidden and its layout suspended while items are rebuilt.
        /// </summary>
        private void tree_AfterSelect(object sender, RadTreeViewEventArgs e)
        {
            if (tree.SelectedNode is PropertyCollectionNode) {
                propPanel.Visible = false;
                propPanel.SuspendLayout();
                PropertyCollectionNode prop = ((PropertyCollectionNode)tree.SelectedNode);
                this.lastSelecteCollectionNode = prop;
                // Example: readonlyMode true with exceptions {"Network"} opens a collection keyed
                // "Network" as editable and every other one read-only; Contains uses the set's own
                // comparer.
                this.propertiesPanel.setPropertiesCollection(prop.getCollection(), readonlyMode && !readonlyOverrideExceptions.Contains(prop.GroupingKey));
                this.propertiesPanel.build();
                propPanel.ResumeLayout();
                propPanel.Visible = true;
            }
        }

        /// <summary>
        /// Forwarding only happens when someone listens; the original sender, the properties panel,
        /// is passed on unchanged.
        /// </summary>
        private void Panel_PropertyItemCreating(object sender, PropertyCreatingEventArgs e)
        {
            if (PropertyItemCreating != null)
            {
                e.ParentNode = this.lastSelecteCollectionNode;

                PropertyItemCreating(sender, e);
            }
        }

        /// <summary>
        /// Clears and refills the tree from the current profile inside BeginUpdate/EndUpdate; with
        /// a null profile the tree stays empty and nothing is selected.
        /// </summary>
        public void rebuild()
        {
            tree.BeginUpdate();
            tree.Nodes.Clear();
            PropertyProfileNode rootNode = null;
            List<PropertyCollectionNode> allNodes = new List<PropertyCollectionNode>();

            if(profile != null)
            {
                profile.initItems();
                rootNode = new PropertyProfileNode(profile);
                tree.Nodes.Add(rootNode);
                List<KeyValuePair<String,PropertiesCollection>> temp = new List<KeyValuePair<string, PropertiesCollection>>();
                foreach (KeyValuePair<String,PropertiesCollection> kvp in profile)
                {
                    temp.Add(kvp);
                }
                // Collections are ordered by grouping key, so sibling nodes and the default
                // selection follow that order.
                temp = temp.OrderBy(x => x.Value.getGroupingKey()).ToList();
                foreach (KeyValuePair<String, PropertiesCollection> kvp in temp)
                {
                    // A collection is skipped when it is empty for this software version, its
                    // grouping key is excluded, or the profile itself hides it.
                    if (!kvp.Value.isEmpty(softwareVersion) && !exclusionList.Contains(kvp.Value.getGroupingKey()) && !profile.excludePropertiesCollectionFromUI(kvp.Value))
                    {
                        // Example: display name "Motion\Axis\Limits" creates or reuses folders
                        // Motion then Axis and adds a collection node titled "Limits".
                        String[] path = kvp.Value.getDisplayName().Split('\\');
                        String groupName = path[path.Length - 1];      

                        RadTreeNode baseNode = getOrCreateNodeByPath(path, rootNode);

                        PropertyCollectionNode node = new PropertyCollectionNode(groupName,kvp.Value);
                        // Grey marks collections that will open read-only, using the same rule as
                        // tree_AfterSelect.
                        node.ForeColor = readonlyMode && !readonlyOverrideExceptions.Contains(node.GroupingKey) ? Color.Gray : Color.Black;
                        baseNode.Nodes.Add(node);
                        allNodes.Add(node);
                        // Raised as each node is added, before pruning, so a folder above it may
                        // be removed afterwards.
                        this.OnPropertyCollectionNodeAdded(node);

                    }
                }
            }
           
            if (rootNode != null)
                pruneTree(rootNode);

            // The first visible and enabled collection in sorted order gets the focus; none leaves
            // the selection null.
            PropertyCollectionNode focus = null;
            foreach (PropertyCollectionNode node in allNodes)
            {
                if (node.Visible && node.Enabled && focus == null)
                {
                    focus = node;
                    break;
                }
            }

            // Assigning a collection node here loads it into the editor through tree_AfterSelect.
            tree.SelectedNode = focus;
            tree.ExpandAll();
            tree.EndUpdate();
        }

        /// <summary>
        /// While the root has exactly one child that itself has children, that child is removed and
        /// its children move up. Example: root &gt; Motion &gt; {Axis, Spindle} becomes root &gt;
        /// {Axis, Spindle}. A single leaf child stays.
        /// </summary>
        private void pruneTree(RadTreeNode root) {
            if (root.Nodes.Count == 1 && root.Nodes[0].Nodes.Count > 0)
            {
                List<RadTreeNode> nodesToAdd = new List<RadTreeNode>(root.Nodes[0].Nodes);
                root.Nodes[0].Nodes.Clear();
                root.Nodes.Clear();
                root.Nodes.AddRange(nodesToAdd);
                pruneTree(root);
            }
        }

        /// <summary>
        /// Walks every path segment but the last, matching existing children by text ignoring case
        /// and creating missing ones. Example: ["A","B","C"] returns B under A under root; a
        /// one-segment path returns root itself.
        /// </summary>
        private RadTreeNode getOrCreateNodeByPath(String[] path, RadTreeNode root, int index=0)
        {
            RadTreeNode result = root;
            if (index < path.Length-1)
            {
                result = root.Nodes.FirstOrDefault(x => x.Text.Equals(path[index], StringComparison.OrdinalIgnoreCase));
                if (result == null)
                {
                    result = new RadTreeNode(path[index]);
                    root.Nodes.Add(result);
                }
                return getOrCreateNodeByPath(path, result, index+1);
            }
            return result;
        }

        private void OnPropertyCollectionNodeAdded(PropertyCollectionNode node)
        {
            if (PropertyCollectionNodeAdded != null && node != null)
            {
                PropertyCollectionNodeAdded(this, node);
            }
        }

        public AbstractPropertiesProfile getProfile()
        {
            return this.profile;
        }
    }
    /// <summary>
    /// Carries the profile just chosen in the schema panel; the tab takes it over as its current
    /// profile.
    /// </summary>
    public class SelectionChangedEventArgs : EventArgs
    {
        public AbstractPropertiesProfile profile { get; set; }
        public SelectionChangedEventArgs(AbstractPropertiesProfile profile)
        {
            this.profile = profile;
        }
    }


}

/*
 * Shows folders and files as a Telerik tree and keeps the tree in step with the file system
 * through nodes made by a FileSystemNodeFactory. Root paths are added through addPathToMonitor,
 * which retries creation and then adds the node on the UI thread. Refreshes pair BeginUpdate in
 * OnStartedRefresh with EndUpdate in OnFinishedRefresh. The folder refresh work runs on a
 * background task and reports back through Invoke. When editing is on, renames, drag-and-drop,
 * folder creation and deletion are turned into file system operations. Right-click menus are
 * chosen by node kind, and subscribers can veto them.
 */
using EnvironmentVariables;
using GuiTemplates.GenericTreeFiltering;
using GuiTemplates.VersionedContextMenuControls;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Telerik.WinControls;
using Telerik.WinControls.Data;
using Telerik.WinControls.UI;
using Telerik.WinControls.UI.TreeView;

namespace GuiTemplates.FileSystemTree
{
    public class FileSystemTree : RadTreeView
    {
        /// <summary>
        /// Passed to both context menus and to keyboard shortcut handling, so menu items and
        /// shortcuts are resolved for this version.
        /// </summary>
        public readonly SoftwareVersionType version;
        /// <summary>
        /// Shared by every tree built without its own factory.
        /// </summary>
        private static FileSystemNodeFactory defaultNodeFactory = new FileSystemNodeFactory();
        protected VersionedContextMenu folderContextMenu;
        public readonly TreeExpansionStateManager ExpansionManager;
        protected VersionedContextMenu fileContextMenu;
        protected FileSystemNodeFactory nodeFactory;
        /// <summary>
        /// The node whose back colours were last changed by selection handling, so the next
        /// selection change can reset them.
        /// </summary>
        private RadTreeNode lastSelectedNode;

        public event EventHandler<FileSystemNode> PathToMonitorAdded;
        public event EventHandler StartedFullRefresh;
        public event EventHandler FinishedFullRefresh;
        public event FileSystemNodeDeletingEvent FileSystemNodeDeleting;
        public event EventHandler<ContextMenuShowingEventArgs> ContextMenuShowing;
        /// <summary>
        /// Raised before a right-click menu is shown; a subscriber that sets Cancel to true stops
        /// the menu from appearing.
        /// </summary>
        public class ContextMenuShowingEventArgs
        {
            public readonly VersionedContextMenu ContextMenu;
            public readonly RadTreeNode Node;
            public bool Cancel = false;

            public ContextMenuShowingEventArgs(VersionedContextMenu contextMenu, RadTreeNode clickedNode)
            {
                ContextMenu = contextMenu;
                Node = clickedNode;
            }
        }
        /// <summary>
        /// Which handlers and menu items exist is fixed here: edit, drag and delete only with
        /// allowEdit, Refresh only with allowRefreshFolder. Mouse and key handling is hooked only
        /// if at least one menu ended up with items.
        /// </summary>
        public FileSystemTree(SoftwareVersionType version, FileSystemNodeFactory nodeFactory = null, bool allowEdit = true,
            bool showFolderCounts = true, bool allowRefreshFolder = false) : base()
        {
            if (nodeFactory == null)
                nodeFactory = defaultNodeFactory;
            EnableRadAccessibilityObjects = false;
            this.ExpansionManager = new TreeExpansionStateManager(this);
            // Needed so the rename editor can be sized to a node's ItemHeight in
            // FileSystemTree_EditorInitialized.
            this.AllowArbitraryItemHeight = true;
            this.nodeFactory = nodeFactory;
            this.version = version;
            this.AllowDragDrop = allowEdit;
            this.AllowEdit = allowEdit;
            folderContextMenu = new VersionedContextMenu(version);
            fileContextMenu = new VersionedContextMenu(version);
            SelectedNodesChanged += new EventHandler<RadTreeViewEventArgs>(FileSystemTree_SelectedNodesChanged);
            SelectedNodeChanging += new RadTreeView.RadTreeViewCancelEventHandler(FileSystemTree_SelectedNodeChanging);
            // Wired even when the Refresh item is never added to a menu; it only fires from a menu
            // that contains it.
            mnuFullRefreshFolder.Click += MnuFullRefresh_Click;
            if (showFolderCounts)
            {
                // On every repaint request, the file counts of top-level folders are refreshed.
                this.Invalidated += FileSystemTree_Invalidated;
            }
            if (allowEdit)
            {
                Editing += FileSystemTree_Editing;
                ValueChanged += FileSystemTree_ValueChanged;
                EditorInitialized += FileSystemTree_EditorInitialized;
                DragStarting += FileSystemTree_DragStarting;
                DragEnding += FileSystemTree_DragEnding;
                DragOverNode += FileSystemTree_DragOverNode;
                NodeExpandedChanging += FileSystemTree_NodeExpandedChanging;

                folderContextMenu.TryAdd(mnuCreateFolder);
                // allowDeleting is virtual, so a subclass can keep both Remove items out of the
                // menus while editing stays on.
                if(allowDeleting())
                {
                    folderContextMenu.TryAdd(mnuDeleteFolder);
                    fileContextMenu.TryAdd(mnuDeleteFile);
                }

                mnuDeleteFolder.Click += mnuDeleteSelectedNodes;
                mnuCreateFolder.Click += new EventHandler(mnuCreateFolder_Click);
                mnuDeleteFile.Click += mnuDeleteSelectedNodes;

            }
            
            if(allowRefreshFolder)
            {
                folderContextMenu.TryAdd(mnuFullRefreshFolder);
            }
            if (folderContextMenu.Items.Count > 0 || fileContextMenu.Items.Count > 0)
            {
                MouseUp += new MouseEventHandler(panelList_MouseUp);
                KeyDown += new KeyEventHandler(FileSystemTree_KeyDown);
            }

            // The file system comparer on the tree element orders the nodes; the SortOrder
            // property below does not take part.
            this.TreeViewElement.Comparer = new TreeViewFileSystemComparer();
        }
        private void MnuFullRefresh_Click(object sender, EventArgs e)
        {
            if(this.SelectedNode!=null && this.SelectedNode is FolderNode)
            {
                // Passes true, so the folder's existing children are dropped before it is reloaded
                // in the background.
                refreshFolder((FolderNode)this.SelectedNode, true);
            }
        }

        public void Clear()
        {
            // Watchers are closed across the whole tree before the roots are removed.
            foreach (RadTreeNode n in this.Nodes)
                recursiveRemoveNode(n, true);
            this.Nodes.Clear();
        }

        /// <summary>
        /// closeWatchers applies only to the node passed in; every descendant folder is visited
        /// with true and has its watcher closed. Children are removed, but the node itself stays in
        /// its parent.
        /// </summary>
        private void recursiveRemoveNode(RadTreeNode node, bool closeWatchers)
        {
            if (node is FolderNode && closeWatchers) ((FolderNode)node).closeWatcher();
            foreach (RadTreeNode n in node.Nodes)
                recursiveRemoveNode(n, true);
            node.Nodes.Clear();
        }

        private void FileSystemTree_Invalidated(object sender, InvalidateEventArgs e)
        {
            foreach (RadTreeNode n in this.Nodes)
            {
                if (n is IFolderNode)
                {
                    ((IFolderNode)n).RefreshFolderCount();
                }
            }
        }

        private void FileSystemTree_NodeExpandedChanging(object sender, RadTreeViewCancelEventArgs e)
        {
            // A file node may expand or collapse only while a drag-drop is running.
            e.Cancel = (e.Node is FileSystemFileTreeNode && this.TreeViewElement.DragDropService.State == RadServiceState.Stopped);
        }

        private void FileSystemTree_SelectedNodesChanged(object sender, RadTreeViewEventArgs e)
        {
            // Undoes the colours set on the previous selection before this one is handled.
            fixLastSelectedNodeColor();
            // A node can still be SelectedNode without being in SelectedNodes, for example after
            // it is toggled out of a multi-selection. It is then painted white to hide the
            // highlight; otherwise Color.Empty gives styling back to the theme.
            if (SelectedNode!=null && !SelectedNodes.Contains(SelectedNode))
            {
                SelectedNode.BackColor = Color.White;
                SelectedNode.BackColor2 = Color.White;
                SelectedNode.BackColor3 = Color.White;
                SelectedNode.BackColor4 = Color.White;
            }
            else if (SelectedNode!= null)
            {
                SelectedNode.BackColor = Color.Empty;
                SelectedNode.BackColor2 = Color.Empty;
                SelectedNode.BackColor3 = Color.Empty;
                SelectedNode.BackColor4 = Color.Empty;
            }
            lastSelectedNode = SelectedNode;
        }
        private void FileSystemTree_SelectedNodeChanging(object sender, RadTreeViewCancelEventArgs e)
        {
            fixLastSelectedNodeColor();
        }
        private void fixLastSelectedNodeColor()
        {
            if (lastSelectedNode != null)
            {
                lastSelectedNode.BackColor = Color.Empty;
                lastSelectedNode.BackColor2 = Color.Empty;
                lastSelectedNode.BackColor3 = Color.Empty;
                lastSelectedNode.BackColor4 = Color.Empty;
            }
        }

        public VersionedContextMenu getFileContextMenu()
        {
            return fileContextMenu;
        }
        public VersionedContextMenu getFolderContextMenu()
        {
            return folderContextMenu;
        }

        protected VersionedMenuItem mnuCreateFolder = new VersionedMenuItem("New Folder");
        protected VersionedMenuItem mnuDeleteFolder = new VersionedMenuItem("Remove (Del)", keyboardShortcut: Keys.Delete);
        protected VersionedMenuItem mnuFullRefreshFolder = new VersionedMenuItem("Refresh");
        protected VersionedMenuItem mnuDeleteFile = new VersionedMenuItem("Remove (Del)", keyboardShortcut: Keys.Delete);

        private void FileSystemTree_KeyDown(object sender, KeyEventArgs e)
        {
            if (this.SelectedNode != null && this.SelectedNode is FileSystemNode)
            {
                // Keys for a selected file or folder are all passed to the folder menu's shortcut
                // handling.
                folderContextMenu.TryButtonClick(e, version);
            }
        }

        protected virtual void panelList_MouseUp(object sender, MouseEventArgs e)
        {
            var node = this.GetNodeAt(e.X, e.Y);
            if (e.Button == MouseButtons.Right && node != null)
            {
                // The right-clicked node becomes the selection first, so menu handlers that act on
                // SelectedNode act on it.
                SelectedNode = node;
                VersionedContextMenu contextMenu = null;
                if (node is FolderNode)
                {
                    // Remove is greyed out for folders that are not editable; the file menu has no
                    // such check.
                    mnuDeleteFolder.Enabled = ((FolderNode)node).IsEditable;
                    contextMenu = folderContextMenu;
                }
                else if (node is FileSystemFileTreeNode)
                {
                    contextMenu = fileContextMenu;
                }
                // Empty menus are skipped, and ContextMenuShowing subscribers run before Show and
                // may cancel it.
                if(contextMenu != null && contextMenu.Items.Count > 0 && OnContextMenuShowing(new ContextMenuShowingEventArgs(contextMenu, node)))
                    contextMenu.Show(this, e.Location);
            }
        }
        private bool OnContextMenuShowing(ContextMenuShowingEventArgs args)
        {
            ContextMenuShowing?.Invoke(this, args);
            return !args.Cancel;
        }

        /// <summary>
        /// Reports the base RadTreeView theme class, so this derived control picks up RadTreeView
        /// theme styles.
        /// </summary>
        public override string ThemeClassName
        {
            get
            {
                return "Telerik.WinControls.UI.RadTreeView";
            }
            set
            {
                base.ThemeClassName = value;
            }
        }

        protected virtual bool allowDeleting()
        {
            return true;
        }

        /// <summary>
        /// Each entry gets one addPathToMonitor call, and its result is kept in order. A path that
        /// could not be created adds a null entry.
        /// </summary>
        public List<FileSystemNode> addPathsToMonitor(Dictionary<string, FolderProperties> paths, bool threadCrawlAndBuilt = false)
        {
            List<FileSystemNode> result = new List<FileSystemNode>();
            foreach (KeyValuePair<string, FolderProperties> pair in paths)
                result.Add(addPathToMonitor(pair.Key, threadCrawlAndBuilt, pair.Value));
            return result;
        }
        /// <summary>
        /// Creation is tried up to six times: tries 0 to 4 each sleep 500 ms and retry when no node
        /// came back, and tries 5 stops. A path that never appears blocks the caller for about 2.5
        /// s in total. Exceptions are written to the console and count as a failed try.
        /// </summary>
        public virtual FileSystemNode addPathToMonitor(string path, bool threadCrawlAndBuilt = false, FolderProperties folderProperty = null)
        {
            FileSystemNode n = null;
            bool trying;
            int tries = 0;
            do
            {
                trying = false;
                try
                {
                    // The third argument is the inverse of threadCrawlAndBuilt.
                    n = nodeFactory.requestNewFileSystemNode(path, true, !threadCrawlAndBuilt);
                    if (n != null)
                    {
                        if (folderProperty != null)
                            n.Text = folderProperty.FolderLabel;
                        // With threadCrawlAndBuilt, children are built by FolderNode's threaded
                        // build; otherwise the existing children are only sorted.
                        if (n is FolderNode && threadCrawlAndBuilt)
                        {
                            ((FolderNode)n).threadBuildChildNodes();
                        }
                        else if (n is FolderNode)
                        {
                            ((FolderNode)n).SortSubNodes();
                        }
                        // Root nodes cannot be renamed, and FileSystemTree_Editing cancels any
                        // edit on them.
                        n.AllowRename = false;
                        threadSafeAddNodeToTree(n);
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.ToString());
                }
                if (n == null && tries < 5)
                {
                    System.Threading.Thread.Sleep(500);
                    trying = true;
                }
                tries++;
            } while (trying);
            if (n == null)
                OnPathToMonitorAdded(n);
            return n;
        }

        public void ForceRefresh()
        {
            refreshTree(false);
        }
        /// <summary>
        /// flushFirst empties each root folder's children on the calling thread before the
        /// background reload. OnStartedRefresh calls BeginUpdate, and the matching EndUpdate comes
        /// from OnFinishedRefresh once the task is done.
        /// </summary>
        private void refreshTree(bool flushFirst)
        {
            OnStartedRefresh();
            List<FolderNode> foldersToRefresh = new List<FolderNode>();
            foreach (RadTreeNode n in this.Nodes)
            {
                if (n is FolderNode)
                {
                    if (flushFirst)
                        recursiveRemoveNode(n, false);
                    foldersToRefresh.Add((FolderNode)n);
                }
            }
            Task.Factory.StartNew(() => { threadRefreshFolders(foldersToRefresh); }, TaskCreationOptions.AttachedToParent);
        }
        private void refreshFolder(FolderNode n, bool flushFirst)
        {
            OnStartedRefresh();
            List<FolderNode> foldersToRefresh = new List<FolderNode>();
            if (flushFirst)
                recursiveRemoveNode(n, false);
            foldersToRefresh.Add(n);
            Task.Factory.StartNew(() => { threadRefreshFolders(foldersToRefresh); }, TaskCreationOptions.AttachedToParent);
        }

        public void ForceFullRefresh()
        {
            refreshTree(true);
        }

        /// <summary>
        /// Runs on a task. An exception from one folder is swallowed so that the remaining folders
        /// still refresh and OnFinishedRefresh is always reached.
        /// </summary>
        private void threadRefreshFolders(List<FolderNode> nodes)
        {
            foreach (FolderNode n in nodes)
            {
                try
                {
                    n.ForceRefresh();
                }
                catch { }
            }
            OnFinishedRefresh();
        }
        /// <summary>
        /// Only root folders whose IsParentOf accepts the path get the change, for example a root
        /// at C:/data for C:/data/a.txt.
        /// </summary>
        public void TriggerFileRefresh(string filePath, WatcherChangeTypes changeType)
        {
            foreach (RadTreeNode n in this.Nodes)
            {
                if (n is FolderNode && ((FolderNode)n).IsParentOf(filePath))
                    ((FolderNode)n).TriggerRefresh(filePath, changeType);
            }
        }
        private void OnPathToMonitorAdded(FileSystemNode node)
        {
            if (PathToMonitorAdded != null)
                PathToMonitorAdded(this, node);
        }
        private void OnStartedRefresh()
        {
            this.BeginUpdate();
            if (StartedFullRefresh != null)
            {
                StartedFullRefresh(this, null);

            }
        }
        /// <summary>
        /// Called from the background task, so it re-enters itself on the UI thread before
        /// EndUpdate and the FinishedFullRefresh event.
        /// </summary>
        private void OnFinishedRefresh()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Action(OnFinishedRefresh));
                return;
            }
            this.EndUpdate();
            if (FinishedFullRefresh != null)
            {
                FinishedFullRefresh(this, null);
            }
        }
        /// <summary>
        /// Marshals onto the UI thread through Invoke, which blocks the calling worker until the
        /// node is added and PathToMonitorAdded has been raised.
        /// </summary>
        private void threadSafeAddNodeToTree(FileSystemNode node)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Action<FileSystemNode>(threadSafeAddNodeToTree), node);
                return;
            }
            this.BeginUpdate();
            this.Nodes.Add(node);
            this.EndUpdate();
            OnPathToMonitorAdded(node);
        }

        public SortOrder SortOrder
        {
            // Always reports None, and any value assigned is ignored.
            get { return SortOrder.None; }
            set { }
        }

        #region Protected Event Handlers
        protected void FileSystemTree_Editing(object sender, TreeNodeEditingEventArgs e)
        {
            if (e.Node is FileSystemNode)
            {
                // FileSystemNodes can be edited only if AllowRename is set; every other node type
                // is refused.
                e.Cancel = !((FileSystemNode)e.Node).AllowRename;
                return;
            }
            e.Cancel = true;
        }

        /// <summary>
        /// The committed text is passed to the node's Rename.
        /// </summary>
        protected void FileSystemTree_ValueChanged(object sender, TreeNodeValueChangedEventArgs e)
        {
            if (e.Node != null && e.Node is FileSystemNode)
            {
                ((FileSystemNode)e.Node).Rename(e.Node.Text);
            }
        }

        protected void FileSystemTree_EditorInitialized(object sender, TreeNodeEditorInitializedEventArgs e)
        {
            if (e != null && e.Editor != null && e.Node != null)
            {
                // The node text is the fallback value; FileSystemNodes supply their own value
                // through getCurrentNameForRenameEditor.
                e.Editor.Value = e.Node.Text;
                if (e.Node is FileSystemNode)
                    e.Editor.Value = ((FileSystemNode)e.Node).getCurrentNameForRenameEditor();
                // With arbitrary item heights, the text box is stretched to the node's height and
                // its text centred vertically; a zero height leaves the editor at its default
                // size.
                if (e.Editor is TreeViewTextBoxEditor && 0 < e.Node.ItemHeight)
                {
                    ((TreeViewTextBoxEditor)e.Editor).EditorElement.AutoSize = false;
                    ((TreeViewTextBoxEditor)e.Editor).EditorElement.Alignment = ContentAlignment.MiddleLeft;
                    ((TreeViewTextBoxEditor)e.Editor).EditorElement.Size = new Size(((TreeViewTextBoxEditor)e.Editor).EditorElement.Size.Width, e.Node.ItemHeight);
                }
            }
        }

        private void FileSystemTree_DragStarting(object sender, RadTreeViewDragCancelEventArgs e)
        {
            if (e.Node is FileSystemNode)
            {
                // Only editable file system nodes can be dragged; other node types are not blocked
                // here.
                e.Cancel = !((FileSystemNode)e.Node).IsEditable;
            }
        }

        private void FileSystemTree_DragOverNode(object sender, RadTreeViewDragCancelEventArgs e)
        {
            // Each check can only keep Cancel true or set it. The drop must be allowed by
            // allowDragToTarget and land as a child of a FolderNode. A folder may not go into one
            // of its own descendants, and nothing may be dropped onto its current parent.
            e.Cancel = !allowDragToTarget(e.Node, e.TargetNode);
            e.Cancel = e.Cancel || !(e.DropPosition == DropPosition.AsChildNode);
            if (!e.Cancel && e.TargetNode is FolderNode && e.Node is FolderNode)
            {
                e.Cancel = ((FolderNode)e.TargetNode).IsChildOf((FolderNode)e.Node);
            }

            e.Cancel = e.Cancel || !(e.TargetNode is FolderNode);
            e.Cancel = e.Cancel || (e.Node.Parent != null && e.Node.Parent == e.TargetNode);
        }

        private void FileSystemTree_DragEnding(object sender, RadTreeViewDragCancelEventArgs e)
        {
            // Cancelling stops the control from moving the node itself; only the file system move
            // or copy below is performed.
            e.Cancel = true;
            RadTreeNode draggedNode = e.Node;
            RadTreeNode targetNode = e.TargetNode;
            this.BeginUpdate();
            if (draggedNode is FileSystemFileTreeNode && targetNode is FolderNode)
            {
                ((FileSystemFileTreeNode)draggedNode).MoveToDir(((FolderNode)targetNode).getPath(), true, copyInsteadOfMoving(draggedNode, targetNode));
            }
            else if (draggedNode is FolderNode && targetNode is FolderNode && !((FolderNode)targetNode).IsChildOf((FolderNode)draggedNode))
            {
                ((FolderNode)draggedNode).Move(((FolderNode)targetNode).getPath() + @"/" + draggedNode.Text, true, copyInsteadOfMoving(draggedNode, targetNode));
            }
            this.EndUpdate();
        }

        private void performDragOperation(RadTreeNode node, RadTreeNode targetNode)
        {
            if (this.InvokeRequired)
            {
                Thread.Sleep(100);
                this.Invoke(new Action<RadTreeNode, RadTreeNode>(performDragOperation), node, targetNode);
                return;
            }

            if (node is FileSystemFileTreeNode && targetNode is FolderNode)
            {
                ((FileSystemFileTreeNode)node).MoveToDir(((FolderNode)targetNode).getPath(), true, copyInsteadOfMoving(node, targetNode));
                return;
            }

            if (node is FolderNode && targetNode is FolderNode && !((FolderNode)targetNode).IsChildOf((FolderNode)node))
            {
                ((FolderNode)node).Move(((FolderNode)targetNode).getPath() + @"/" + node.Text, true, copyInsteadOfMoving(node, targetNode));
            }
        }
        #endregion
        /// <summary>
        /// Walks both nodes up to their top-level ancestors and copies when they differ. A file
        /// dragged from the C:/a root into the C:/b root is copied; within C:/a it is moved.
        /// </summary>
        protected virtual bool copyInsteadOfMoving(RadTreeNode draggedNode, RadTreeNode targetNode)
        {
            RadTreeNode draggedRoot = draggedNode;
            RadTreeNode targetRoot = targetNode;
            while (draggedRoot.Parent != null)
                draggedRoot = draggedRoot.Parent;
            while (targetRoot.Parent != null)
                targetRoot = targetRoot.Parent;
            return draggedRoot != targetRoot;
        }
        protected virtual bool allowDragToTarget(RadTreeNode node, RadTreeNode dest)
        {
            return true;
        }
        protected bool OnFileSystemNodeDeleting()
        {
            // The args carry only the focused node, even when several nodes are selected.
            FileSystemNodeDeletingEventArgs args = new FileSystemNodeDeletingEventArgs(this.SelectedNode);
            if (FileSystemNodeDeleting != null)
                FileSystemNodeDeleting.Invoke(this, args);
            return !args.Cancel;
        }
        /// <summary>
        /// The deleting event is checked only for the focused node. Every selected node that is
        /// editable is then deleted after a single confirmation; a failed delete stops the rest and
        /// is reported.
        /// </summary>
        protected virtual void mnuDeleteSelectedNodes(object sender, EventArgs e)
        {
            if (this.SelectedNode != null && OnFileSystemNodeDeleting() && this.SelectedNode is FileSystemNode && ((FileSystemNode)this.SelectedNode).IsEditable)
            {
                // The selection is copied before the confirmation and deletes, so the loop works
                // on a fixed list while nodes are deleted.
                List<RadTreeNode> treeNodes = new List<RadTreeNode>(this.SelectedNodes);
                if (RadMessageBox.Show(this, "Do you really want to permanently delete the selected content?", "Deleting...", MessageBoxButtons.YesNo, RadMessageIcon.Info) == DialogResult.Yes)
                {
                    try
                    {
                        foreach (RadTreeNode node in treeNodes)
                        {
                            // Nodes in the selection that are not editable are skipped without
                            // notice.
                            if (node is FileSystemNode && ((FileSystemNode)node).IsEditable)
                                ((FileSystemNode)node).Delete();
                        }
                    }
                    catch
                    {
                        // Both scroll positions go back to the top before the error is shown.
                        this.VerticalScroll.Value = 0;
                        this.HorizontalScroll.Value = 0;
                        RadMessageBox.Show(this, "Not all of the selected content could be deleted.", "Deleting...", MessageBoxButtons.OK, RadMessageIcon.Error);
                    }
                }
            }
        }
        protected virtual void mnuCreateFolder_Click(object sender, EventArgs e)
        {
            if (this.SelectedNode is FolderNode)
            {
                // The Regex is handed to the input form; how it is applied is left to
                // SimpleTextInputForm.
                SimpleTextInputForm input = new SimpleTextInputForm("Folder Name", "", new System.Text.RegularExpressions.Regex(@"[\w-]+"), true, true);
                input.Icon = this.FindForm().Icon;
                if (input.ShowDialog(this.FindForm()) == DialogResult.OK)
                {
                    FolderNode parent = (FolderNode)this.SelectedNode;
                    string name = input.getUserInputText();
                    string path = parent.getPath() + @"/" + name;
                    // The directory is created only if it is missing, so an existing name does
                    // nothing. No node is added to the tree here.
                    if (!Directory.Exists(path))
                        Directory.CreateDirectory(path);
                }
                input.Dispose();
            }
        }
    }
}

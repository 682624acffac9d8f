/*
 * Represents one directory as a tree node. It builds its children by listing subdirectories and
 * the files that match the factory's filters, and it reuses children that already exist, so only
 * new nodes get added. An optional BufferedFileSystemWatch covers the whole subtree. Its events
 * are marshalled onto the UI thread and routed through refreshSpecificTreeNode, which recurses
 * down to the folder that directly holds the changed path. The watcher's queue start and finish
 * events bracket each batch with BeginUpdate and EndUpdate. Background builds show a loading
 * image, and the Image property holds back other icon changes until loading ends.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Telerik.WinControls.UI;
using EnvironmentVariables;
using GuiTemplates.Properties;

namespace GuiTemplates.FileSystemTree
{
    public class FolderNode : FileSystemNode, IFolderNode
    {
        /// <summary>
        /// Directory path that the node matches against and compares with. The constructor converts
        /// backslashes to '/', which the prefix tests in refreshSpecificTreeNode depend on. setPath
        /// stores its argument as given.
        /// </summary>
        protected string dir;
        /// <summary>
        /// One shared icon for all instances, resized to 16x16 once when the class loads.
        /// </summary>
        public static readonly Image folderIcon = ((Image)Resources.tree_folder_light.ToBitmap()).Resize(16, 16);
        FileSystemNodeFactory nodeFactory;
        private BufferedFileSystemWatch watcher;
        /// <summary>
        /// Filled only by RefreshFolderCount, and read by a parent's RefreshFolderCount to build
        /// its own totals.
        /// </summary>
        internal int recursiveFolderCount;
        internal int recursiveFileCount;
        /// <summary>
        /// Last value passed to the Image setter, even while loading. threadAddNodesWithoutCheck
        /// applies it once a background build ends.
        /// </summary>
        private Image tmpImage;
        /// <summary>
        /// True while a background build runs. During that time the Image setter only records
        /// values and does not display them.
        /// </summary>
        private bool isLoading;

        public static string debug_file = null;
        /// <summary>
        /// A missing directory gets gray text, no Text and no child build. A watcher is still
        /// created when addFolderWatch is set.
        /// </summary>
        public FolderNode(string dir, bool addFolderWatch, FileSystemNodeFactory nodeFactory, bool allowRename = true, bool allowFolderOperations = true, bool autoCrawlAndBuild = true) : base(allowFolderOperations)
        {
            // For example, "C:\data\a" becomes "C:/data/a".
            this.dir = dir.Replace("\\", "/");
            this.Image = getFolderIcon();
            this.allowRename = allowRename;
            this.nodeFactory = nodeFactory;
            if (Directory.Exists(dir))
            {
                DirectoryInfo info = new DirectoryInfo(dir);
                this.Text = info.Name;
                if (autoCrawlAndBuild)
                {
                    // Crawls synchronously on the calling thread, recursing through
                    // doBuildChildTreeNodes on every child.
                    this.buildTree();
                }
            }
            else
            {
                this.ForeColor = Color.Gray;
            }

            if (addFolderWatch)
            {
                this.watcher = new BufferedFileSystemWatch(dir);
                // Local paths get a larger internal event buffer than other paths.
                if (FileUtil.IsLocal(dir))
                    this.watcher.InternalBufferSize = 1048576;
                else
                    this.watcher.InternalBufferSize = 64000;
                // These two events bracket each batch of queued changes, so the tree suspends
                // layout while the batch is applied.
                this.watcher.StartingProcessQueue += watcher_StartingProcessQueue;
                this.watcher.ProcessQueueFinished += watcher_ProcessQueueFinished;

                this.watcher.Changed += this.watcher_Changed;
                // Created, Deleted and Changed share one handler. The ChangeType on the event args
                // tells them apart.
                this.watcher.Created += this.watcher_Changed;
                this.watcher.Deleted += this.watcher_Changed;
                this.watcher.Renamed += this.watcher_Renamed;
                this.watcher.EnableRaisingEvents = true;
                // A single watcher sees the whole subtree, so refreshSpecificTreeNode has to
                // recurse to find the folder that owns each path.
                this.watcher.IncludeSubdirectories = true;
                this.watcher.Filter = "*.*";
                this.watcher.EnableRaisingEvents = true; ;

            }
        }

        /// <summary>
        /// Lets outside code push a change through the same path the watcher uses. Backslashes are
        /// normalised first.
        /// </summary>
        public void TriggerRefresh(string filePath, WatcherChangeTypes changeType)
        {
            string refreshPath = filePath.Replace("\\", "/");
            watcherRebuild(refreshPath, changeType);
        }

        private void watcher_ProcessQueueFinished(object sender, EventArgs e)
        {
            ResumeUpdate();
        }

        private void watcher_StartingProcessQueue(object sender, EventArgs e)
        {
            SuspendUpdate();
        }



        /// <summary>
        /// Plain prefix test, case-insensitive, after slash normalisation. It is true for the
        /// folder's own path, and also for a sibling path that shares the prefix, for example dir
        /// "c:/a" and path "C:\ab".
        /// </summary>
        public bool IsParentOf(string path)
        {
            string dir = this.dir.Replace('\\', '/').ToLower();
            return path.Replace('\\', '/').ToLower().StartsWith(dir);
        }

        /// <summary>
        /// When called off the UI thread it re-invokes itself there. It does nothing if the node is
        /// not attached to a TreeView.
        /// </summary>
        private void SuspendUpdate()
        {
            if (this.TreeView != null && this.TreeView.InvokeRequired)
            {//Hack to fix CMD?? the thread refuses to abort, so instead of killing it I made it post everthing on UI
                this.TreeView.Invoke(new Action(SuspendUpdate));
            }
            else if (this.TreeView != null && !this.TreeView.InvokeRequired)
            {
                this.TreeView.BeginUpdate();
            }
        }
        private void ResumeUpdate()
        {
            if (this.TreeView != null && this.TreeView.InvokeRequired)
            {//Hack to fix CMD?? the thread refuses to abort, so instead of killing it I made it post everthing on UI
                this.TreeView.Invoke(new Action(ResumeUpdate));
            }
            else if (this.TreeView != null && !this.TreeView.InvokeRequired)
            {
                this.TreeView.EndUpdate();
            }

        }

        /// <summary>
        /// A rename is applied as two steps: the node under the old path is removed, then a node
        /// for the new path is added.
        /// </summary>
        private void watcher_Renamed(object sender, RenamedEventArgs e)
        {
            string refreshPath = e.OldFullPath.Replace("\\", "/");
            this.watcherRebuild(refreshPath, WatcherChangeTypes.Deleted);
            refreshPath = e.FullPath.Replace("\\", "/");
            this.watcherRebuild(refreshPath, WatcherChangeTypes.Created);
        }

        private void watcher_Changed(object sender, FileSystemEventArgs e)
        {
            string refreshPath = e.FullPath.Replace("\\", "/");
            this.watcherRebuild(refreshPath, e.ChangeType);
        }

        /// <summary>
        /// Marshals to the UI thread, then applies the change. Any exception is written to the
        /// console, so a failure on one event does not propagate into the watcher.
        /// </summary>
        private void watcherRebuild(string refreshPath, WatcherChangeTypes changeType)
        {
            if (this.TreeView != null && this.TreeView.InvokeRequired)
            {//Hack to fix CMD?? the thread refuses to abort, so instead of killing it I made it post everthing on UI
                this.TreeView.Invoke(new Action<string, WatcherChangeTypes>(this.watcherRebuild), refreshPath, changeType);
            }
            else if (this.TreeView != null && !this.TreeView.InvokeRequired)
            {
                try
                {
                    refreshPath.Replace(this.getPath(), "");
                    refreshSpecificTreeNode(refreshPath, changeType);
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.ToString());
                }
            }
        }

        /// <summary>
        /// Called from the FolderNode constructor, so an override runs before the subclass
        /// constructor body.
        /// </summary>
        protected virtual Image getFolderIcon()
        {
            return folderIcon;
        }

        public virtual void SortSubNodes()
        {
            this.Sort(this.getNodeSortingStrategy());
        }

        /// <summary>
        /// Rebuilds from the new path. buildTree's Unlink closes the watcher, and this method does
        /// not create a new one.
        /// </summary>
        public void setPath(string path)
        {
            this.dir = path;
            this.buildTree();
        }

        /// <summary>
        /// For example, (1, 3) gives "1 File, 3 Folders" and (0, 0) gives "0 Files, 0 Folders".
        /// </summary>
        public static string FilesFoldersSubText(int fileCount, int folderCount)
        {
            string fileText = (fileCount == 1) ? "File" : "Files";
            string folderText = (folderCount == 1) ? "Folder" : "Folders";
            return fileCount + " " + fileText + ", " + folderCount + " " + folderText;
        }

        /// <summary>
        /// Recomputes totals bottom-up, counting only visible children. Each visible subfolder adds
        /// 1 plus its own totals. Example: a subfolder holding 2 files and 1 folder, next to 1 file
        /// here, gives 3 files and 2 folders.
        /// </summary>
        public void RefreshFolderCount()
        {
            this.recursiveFileCount = 0;
            this.recursiveFolderCount = 0;
            foreach (RadTreeNode node in this.Nodes)
            {
                if(node.Visible)
                {
                    if (node is FolderNode)
                    {
                        ((FolderNode)node).RefreshFolderCount(); //recursion
                        this.recursiveFolderCount += 1;
                        this.recursiveFolderCount += ((FolderNode)node).recursiveFolderCount;
                        this.recursiveFileCount += ((FolderNode)node).recursiveFileCount;
                    }
                    else if (node is FileSystemFileTreeNode)
                    {
                        this.recursiveFileCount += 1;
                    }
                }
            }
            // Shows the totals as the node's second text line.
            this.Line2 = FilesFoldersSubText(this.recursiveFileCount, this.recursiveFolderCount);
        }

        /// <summary>
        /// TreeView is used without a null check, so the node must already be attached.
        /// threadAddNodesWithoutCheck calls this after adding nodes.
        /// </summary>
        private void threadFinalizeRefresh()
        {
            if (this.TreeView.InvokeRequired)
            {//Hack to fix CMD?? the thread refuses to abort, so instead of killing it I made it post everthing on UI
                this.TreeView.Invoke(new Action(this.threadFinalizeRefresh));
            }
            else
            {
                // Updates the tree element for an expanded-state change, then re-sorts this node's
                // children.
                this.TreeViewElement.Update(RadTreeViewElement.UpdateActions.ExpandedChanged);
                if (this != null)
                {
                    this.SortSubNodes();
                }
            }
        }

        /// <summary>
        /// Runs the whole build on the caller's thread and blocks until the node is attached to a
        /// TreeView whose handle exists.
        /// </summary>
        public void ForceRefresh()
        {
            this.isLoading = true;
            this.doThreadBuildChildNodes();
            this.isLoading = false;
        }

        /// <summary>
        /// Returns only the child nodes it created. Children already present, found by
        /// FindFileSystemNodeChild, are rebuilt in place but not returned, so adding the result
        /// does not duplicate them. Every child, whether new or reused, has doBuildChildTreeNodes
        /// called on it, which makes the crawl recursive. Any exception, such as a denied listing,
        /// yields an empty list.
        /// </summary>
        public override List<RadTreeNode> doGetChildTreeNodes()
        {

            List<RadTreeNode> nodes = new List<RadTreeNode>();
            try
            {
                if (this != null)
                {

                    foreach (string folderDir in Directory.GetDirectories(this.getPath()))
                    {
                        bool isNewNode = false;
                        FileSystemNode newNode = this.FindFileSystemNodeChild(folderDir, typeof(FolderNode));
                        if (newNode == null)
                        {
                            // Returns null for invalid files or when the factory fails. Those
                            // entries are skipped.
                            newNode = this.requestNewTreeNode(folderDir);
                            isNewNode = true;
                        }
                        if (newNode != null)
                        {
                            if (isNewNode)
                            {
                                nodes.Add(newNode);
                            }
                            newNode.doBuildChildTreeNodes();
                        }

                    }

                    // The filters come from the node factory, with one directory listing per
                    // filter.
                    foreach (string filter in this.nodeFactory.getFileFilter())
                    {
                        foreach (string fileString in Directory.GetFiles(this.getPath(), filter))
                        {
                            FileSystemNode newNode = this.FindFileSystemNodeChild(fileString, typeof(FileSystemFileTreeNode));
                            bool isNewNode = false;
                            if (newNode == null)
                            {
                                newNode = this.requestNewTreeNode(fileString);
                                isNewNode = true;
                            }
                            if (newNode != null)
                            {

                                if (isNewNode)
                                {
                                    nodes.Add(newNode);
                                }
                                newNode.doBuildChildTreeNodes();
                            }
                        }
                    }
                    // Sorts only the new nodes. Existing children are re-sorted in
                    // threadFinalizeRefresh.
                    nodes.SortTree(getNodeSortingStrategy());
                }
            }catch
            {
                nodes.Clear();
            }
            return nodes;
        }

        /// <summary>
        /// isLoading is set first, and the loading image is written through base.Image, so later
        /// Image assignments are stashed in tmpImage instead of replacing the loading image.
        /// </summary>
        public void threadBuildChildNodes()
        {
            this.isLoading = true;
            base.Image = Resources.tree_loading;
            Task.Factory.StartNew(doThreadBuildChildNodes, TaskCreationOptions.AttachedToParent);
        }

        protected virtual IComparer<RadTreeNode> getNodeSortingStrategy()
        {
            return new TreeViewFileSystemComparer();
        }
        /// <summary>
        /// Lists the directory off the UI thread. It then polls once a second until the node has a
        /// TreeView whose handle exists, and adds the nodes on the UI thread.
        /// </summary>
        private void doThreadBuildChildNodes()
        {

            List<RadTreeNode> nodes = this.doGetChildTreeNodes();
            while (this.TreeView == null || !this.TreeView.IsHandleCreated)//big freeze here
            {
                Thread.Sleep(1000);
            }

            if (this.TreeView != null && this.TreeView.InvokeRequired)
            {//Hack to fix CMD?? the thread refuses to abort, so instead of killing it I made it post everthing on UI
                this.TreeView.Invoke(new Action<List<RadTreeNode>>(this.threadAddNodesWithoutCheck), nodes);
            }
            else
            {
                this.threadAddNodesWithoutCheck(nodes);
            }
        }

        /// <summary>
        /// Adds the nodes without looking for duplicates, relying on doGetChildTreeNodes returning
        /// only new ones. The constructor's assignment of getFolderIcon() already filled tmpImage,
        /// so the folder icon normally replaces the loading image here.
        /// </summary>
        private void threadAddNodesWithoutCheck(List<RadTreeNode> nodes)
        {
            this.TreeView.BeginUpdate();
            this.Nodes.AddRange(nodes);
            threadFinalizeRefresh();
            this.TreeView.EndUpdate();
            this.isLoading = false;
            if (this.tmpImage != null)
            {
                this.Image = tmpImage;
            }
        }

        /// <summary>
        /// Hides the base property. The getter returns whatever is shown, which is the loading
        /// image during a build. The setter always records the value and only displays it when no
        /// build is running.
        /// </summary>
        public new Image Image
        {
            get { return (Image)base.Image; }
            set
            {
                this.tmpImage = value;
                if (!this.isLoading)
                {
                    base.Image = value;
                }
            }
        }

        /// <summary>
        /// Acts only on paths under this folder. For each child whose path is a prefix of
        /// refreshPath, a deeper path inside a child folder recurses into that folder. An exact
        /// match with Deleted queues the child for removal. An exact file match with Changed calls
        /// update on the file node. Other change types only add nodes, and only in the folder that
        /// directly contains the path.
        /// </summary>
        public void refreshSpecificTreeNode(string refreshPath, WatcherChangeTypes changeType)
        {
            if (refreshPath.StartsWith(this.getPath()))
            {
                //Check if the refreshPath is a child
                FileSystemNode foundExistingNode = null;
                List<FileSystemNode> toRemove = new List<FileSystemNode>();

                List<RadTreeNode> clonedCollections = new List<RadTreeNode>(this.Nodes);//To avoid thread issues that cannot be replicated later
                foreach (FileSystemNode node in clonedCollections)
                {
                    string nodePath = node.getPath();
                    if (refreshPath.StartsWith(nodePath))
                    {
                        foundExistingNode = node;
                        bool wantedPath = refreshPath.Equals(nodePath);
                        if (node is FolderNode && !wantedPath)
                        {
                            if (refreshPath.StartsWith(nodePath + "/"))
                            {
                                ((FolderNode)node).refreshSpecificTreeNode(refreshPath, changeType); //recursion
                            }
                            else
                            {
                                // A prefix without a "/" boundary is not the same entry. For
                                // example, child "x/ab" for refreshPath "x/abc" is reset to no
                                // match.
                                foundExistingNode = null;
                            }
                        }
                        else if (wantedPath && changeType == WatcherChangeTypes.Deleted)
                        {
                            toRemove.Add(node);
                            // Forgets the path so a later Created event for it can add a node
                            // again.
                            this.nodesUnderWatch.Remove(refreshPath);

                        }
                        else if (node is FileSystemFileTreeNode && wantedPath && changeType == WatcherChangeTypes.Changed)
                        {
                            ((FileSystemFileTreeNode)node).update();
                        }
                    }
                }
                // Unlinking happens after the loop, once every child has been checked.
                if (changeType == WatcherChangeTypes.Deleted)
                {
                    foreach (FileSystemNode node in toRemove)
                    {
                        node.Unlink();
                    }

                }
                else
                {
                    // FileInfo is used only to get the parent directory, which also works for
                    // folder paths. For example, "C:/data/a/new.txt" has parent "C:\data\a", which
                    // normalises to "C:/data/a", so the node at "C:/data/a" adds it.
                    FileInfo fileInfo = new FileInfo(refreshPath);
                    if (fileInfo.Directory.FullName.Replace("\\", "/").Equals(this.getPath()))
                    {

                        // nodesUnderWatch stops repeated Created events from adding the same path
                        // twice.
                        if (!this.nodesUnderWatch.Contains(refreshPath) && foundExistingNode == null)
                        {
                            // Changed events for paths with no node are ignored. Renamed reaches
                            // here only through TriggerRefresh, because watcher_Renamed splits
                            // renames into Deleted and Created.
                            if (changeType == WatcherChangeTypes.Created || changeType == WatcherChangeTypes.Renamed)
                            {
                                FileSystemNode newNode = this.requestNewTreeNode(refreshPath);
                                if (newNode != null)
                                {
                                    this.nodesUnderWatch.Add(refreshPath);
                                    // Children are built before the node is attached, and the list
                                    // is re-sorted afterwards.
                                    newNode.doBuildChildTreeNodes();
                                    this.Nodes.Add(newNode);
                                    this.SortSubNodes();
                                }
                            }
                        }
                    }
                }
            }
        }

        private void addNodes(List<RadTreeNode> nodes)
        {
            if (this.TreeView != null && this.TreeView.InvokeRequired)
            {//Hack to fix CMD?? the thread refuses to abort, so instead of killing it I made it post everthing on UI
                this.TreeView.Invoke(new Action<List<RadTreeNode>>(this.addNodes), nodes);
            }
            else
            {
                foreach (RadTreeNode node in nodes)
                {
                    this.Nodes.Add(node);
                }
                this.Sort(getNodeSortingStrategy());
            }
        }
        /// <summary>
        /// Marshals to the UI thread, then calls update on each file node.
        /// </summary>
        private void updateNodes(List<FileSystemFileTreeNode> nodes)
        {
            if (this.TreeView != null && this.TreeView.InvokeRequired)
            {//Hack to fix CMD?? the thread refuses to abort, so instead of killing it I made it post everthing on UI
                this.TreeView.Invoke(new Action<List<FileSystemFileTreeNode>>(this.updateNodes), nodes);
            }
            else
            {
                foreach (FileSystemFileTreeNode node in nodes)
                {
                    node.update();
                }
            }
        }
        /// <summary>
        /// A node that cannot be removed is hidden instead. RefreshFolderCount skips hidden nodes.
        /// </summary>
        private void removeNodes(List<RadTreeNode> nodes)
        {
            if (this.TreeView != null && this.TreeView.InvokeRequired)
            {//Hack to fix CMD?? the thread refuses to abort, so instead of killing it I made it post everthing on UI
                this.TreeView.Invoke(new Action<List<RadTreeNode>>(this.removeNodes), nodes);
            }
            else
            {
                foreach (RadTreeNode node in nodes)
                {
                    try
                    {
                        this.Nodes.Remove(node);
                    }
                    catch
                    {
                        node.Visible = false;
                    }
                }
            }

        }

        protected virtual string getFileFilter()
        {
            return "*";
        }

        /// <summary>
        /// Holds paths added by watcher-driven creation and loses a path on a matching Deleted
        /// event. doGetChildTreeNodes does not fill it.
        /// </summary>
        HashSet<string> nodesUnderWatch = new HashSet<string>();
        /// <summary>
        /// Asks the factory for a shallow node with its own watcher. A file node that fails isValid
        /// gives null. On any exception, the file at path is deleted if it exists (errors from that
        /// are ignored), the exception is logged, and the method returns whatever node was assigned
        /// before the throw, which is null if the factory itself threw.
        /// </summary>
        public virtual FileSystemNode requestNewTreeNode(string path)
        {
            FileSystemNode node = null;
            try
            {
                node = nodeFactory.requestNewFileSystemNode(path, inDepthBuild: false, buildWatcher: true);
                if (node is FileSystemFileTreeNode && !((FileSystemFileTreeNode)node).isValid())
                {
                    return null; //If the file is marked as invalid by the node (ex conversion failed) - dont add
                }
            }
            catch (Exception ex)
            {
                try
                {
                    if (File.Exists(path))
                    {
                        File.Delete(path);
                    }
                }
                catch { }
                Console.WriteLine(ex.ToString());
            }

            return node;
        }

        /// <summary>
        /// The Unlink override below also closes this node's watcher. Children are then cleared and
        /// rebuilt synchronously.
        /// </summary>
        private void buildTree()
        {
            this.Unlink();
            this.Nodes.Clear();

            this.doBuildChildTreeNodes();
        }

        /// <summary>
        /// True when the directory exists and listing its files does not throw. Directory.GetFiles
        /// returns an array, never null, so only the exception decides the result.
        /// </summary>
        public bool isAccessable()
        {
            bool isAccessable = this.Exists();
            if (isAccessable)
            {
                try
                {
                    isAccessable = Directory.GetFiles(this.dir) != null;
                }
                catch (Exception)
                {
                    isAccessable = false;
                }
            }
            return isAccessable;
        }
        public override bool Exists()
        {
            return Directory.Exists(this.getPath());
        }

        /// <summary>
        /// Returns false when the folder is gone. After a successful move (not a copy), the watcher
        /// is closed. The stored dir is not changed.
        /// </summary>
        public override bool Move(string dest, bool overwrite, bool copy)
        {
            if (this.Exists())
            {
                bool validMove = FileUtil.SafeMove(this.dir, dest, overwrite, copy) == FileOperationResult.OK;
                if (!copy && validMove)
                {
                    this.closeWatcher();
                }
                return validMove;
            }
            return false;
        }

        /// <summary>
        /// Builds a sibling path, for example "C:/data/old" with "new" gives "C:/data/new". Returns
        /// true without doing anything when the folder does not exist.
        /// </summary>
        public override bool Rename(string newName)
        {
            bool validRename = true;
            if (this.Exists())
            {
                string current_path = this.getPath().Replace("\\", "/");
                current_path = current_path.Substring(0, current_path.LastIndexOf("/"));
                string next_path = current_path + "/" + newName;
                validRename = this.Move(next_path, false, false);
            }
            return validRename;
        }

        /// <summary>
        /// Closes the watcher before the recursive delete, then detaches the node with Remove.
        /// </summary>
        public override bool Delete()
        {
            if (Directory.Exists(this.getPath()))
            {
                closeWatcher();
                Directory.Delete(this.getPath(), true);
                Remove();
                return true;
            }
            return false;
        }

        public override string getPath()
        {
            return this.dir;
        }

        public override void Unlink()
        {
            base.Unlink();
            this.closeWatcher();
        }

        /// <summary>
        /// Safe to call repeatedly. It stops events, removes all six handlers, disposes the watcher
        /// and clears the field.
        /// </summary>
        internal void closeWatcher()
        {
            if (this.watcher != null)
            {
                this.watcher.EnableRaisingEvents = false;
                this.watcher.Changed -= this.watcher_Changed;
                this.watcher.Created -= this.watcher_Changed;
                this.watcher.Deleted -= this.watcher_Changed;
                this.watcher.Renamed -= this.watcher_Renamed;
                this.watcher.StartingProcessQueue -= watcher_StartingProcessQueue;
                this.watcher.ProcessQueueFinished -= watcher_ProcessQueueFinished;
                this.watcher.Dispose();
                this.watcher = null;
            }
        }

        string IFolderNode.Text { get => this.Text; set => this.Text = value; }
    }

    /// <summary>
    /// A folder node that also carries a date. The comparer uses that date to order sibling
    /// DateFolderNodes.
    /// </summary>
    public class DateFolderNode : FolderNode
    {
        public DateTime Date { get; private set; }
        public DateFolderNode(string dir, DateTime dt, bool addFolderWatch, FileSystemNodeFactory nodeFactory, bool allowRename = true, bool allowFolderOperations = true, bool autoCrawlAndBuild = true) : base(dir, addFolderWatch, nodeFactory, allowRename, allowFolderOperations, autoCrawlAndBuild)
        {
            this.Date = dt;
        }
    }

    /// <summary>
    /// Two parentless nodes compare equal. A folder comes before a non-folder. Two DateFolderNodes
    /// compare by Date. Anything else is ordered by culture-sensitive comparison of Text, so folder
    /// "b" sorts before file "a".
    /// </summary>
    public class TreeViewFileSystemComparer : IComparer<RadTreeNode>
    {
        public int Compare(RadTreeNode a, RadTreeNode b)
        {

            if (a.Parent == null && b.Parent == null)
            {
                return 0;
            }
            else if (a is IFolderNode && !(b is IFolderNode))
            {
                return -1;
            }
            else if (b is IFolderNode && !(a is IFolderNode))
            {
                return 1;
            }
            else if (a is DateFolderNode && b is DateFolderNode)
            {
                return ((DateFolderNode)a).Date.CompareTo(((DateFolderNode)b).Date);
            }
            else
            {
                return a.Text.CompareTo(b.Text);
            }
        }
    }
}

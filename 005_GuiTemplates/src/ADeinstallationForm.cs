/*
 * Builds an uninstall dialog that shows removable content as a tri-state check tree and deletes
 * what the user ticks when the remove link is clicked. Subclasses supply the tree, logo, icon and
 * software name, and the constructor writes that name into both label texts. On click, the check
 * state of every folder node is first collected into one map keyed by a normalized path. Folder
 * nodes are then deleted recursively, with that map deciding for each directory whether to delete
 * its files, walk into it or stop. Only after that are the checked pattern-based nodes processed,
 * and the form closes once both passes finish.
 */
using EnvironmentVariables;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System;
using System.Collections.Generic;
using Telerik.WinControls;
using Telerik.WinControls.Enumerations;
using Telerik.WinControls.UI;

namespace GuiTemplates {

    public abstract partial class ADeinstallationForm : Form {
        /// <summary>
        /// Placeholder that the constructor replaces in both label texts with the subclass's
        /// software name.
        /// </summary>
        private static readonly string SOFTWARENAME_KEY = "[SOFTWARENAME]";

        /// <summary>
        /// Grouping node with no path of its own; both deletion passes only recurse through its
        /// children.
        /// </summary>
        protected class StructureNode : RadTreeNode {
            public StructureNode(string name) : base(name) {
                Image = Properties.Resources.tree_folder_light.ToBitmap();
            }
        }

        /// <summary>
        /// Deletes only files matching the given search patterns, in its folder and all subfolders.
        /// Inside a folder node it also takes part in that folder's pass with its own path and check
        /// state.
        /// </summary>
        protected class SpecialContentNode : RemoveableFolderNode {
            /// <summary>
            /// Search patterns passed to Directory.GetFiles, each one driving its own walk over the
            /// folder tree.
            /// </summary>
            private string[] fileEnding;

            public SpecialContentNode(string path, string name, params string[] fileEnding) : base(path, name) {
                this.fileEnding = fileEnding;
            }

            /// <summary>
            /// Called only from removeSpecialContentRec, and only when this node is fully checked.
            /// </summary>
            internal void RemoveSpecialContent() {
                recursiveFileRemove(FolderPath);
            }

            /// <summary>
            /// For each pattern, deletes the matching files in dir, recurses into every subfolder,
            /// then removes dir if it ended up empty. Every file-system call swallows its own
            /// exception, so one locked file or unreadable folder does not stop the rest.
            /// </summary>
            private void recursiveFileRemove(string dir) {
                foreach (string end in fileEnding) {
                    string[] files = new string[0];
                    try {
                        files = Directory.GetFiles(dir, end);
                    } catch { }

                    foreach (string file in files) {
                        try {
                            File.Delete(file);
                        } catch { }
                    }

                    try {
                        foreach (string dir2 in Directory.GetDirectories(dir)) {
                            recursiveFileRemove(dir2);
                        }
                    } catch { }

                    // Both counts start at 1, so if either listing throws, the folder is treated
                    // as non-empty and kept.
                    int c1 = 1, c2 = 1;
                    try {
                        c1 = Directory.GetFiles(dir).Length;
                    } catch { }
                    try {
                        c2 = Directory.GetDirectories(dir).Length;
                    } catch { }

                    if (c1 == 0 && c2 == 0) {
                        try {
                            Directory.Delete(dir, false);
                        } catch { }
                    }
                }
            }
        }

        /// <summary>
        /// Tree node bound to a folder path; its check state becomes that folder's entry in the
        /// exception map.
        /// </summary>
        protected class RemoveableFolderNode : RadTreeNode {
            private string path;

            /// <summary>
            /// The display name is derived from the path by FileUtil.getFileNameSimple.
            /// </summary>
            public RemoveableFolderNode(string path) : this(path, EnvironmentVariables.FileUtil.getFileNameSimple(path, true)) {

            }

            public RemoveableFolderNode(string path, string overrideName) : base(overrideName) {
                this.path = path;
                Image = Properties.Resources.tree_folder_light.ToBitmap();
            }

            public string FolderPath { get { return path; } }
        }

        /// <summary>
        /// The abstract getters are called during base construction, so subclass overrides run
        /// before the subclass constructor body has set any of its own fields.
        /// </summary>
        public ADeinstallationForm() {
            InitializeComponent();

            ThemeResolutionService.ApplicationThemeName = windows7Theme1.ThemeName;

            // With tri-state checking a partly checked parent shows Indeterminate, which
            // recursiveRemoveWithExceptions reads as walk into this folder but keep it.
            contentTree.AutoCheckChildNodes = true;
            contentTree.TriStateMode = true;

            StartPosition = FormStartPosition.CenterScreen;

            removeLink.Click += RemoveLink_Click;

            Icon = getApplicationFormIcon();

            Text = getTitleText();

            applicationImageLabel.Image = getLargeSoftwareLogo();

            messageLabel.Text = messageLabel.Text.Replace(SOFTWARENAME_KEY, getSoftwareName());
            radLabel2.Text = radLabel2.Text.Replace(SOFTWARENAME_KEY, getSoftwareName());

            // The whole subtree returned by initializeContentList is added inside one update
            // bracket, so the tree lays out once.
            contentTree.BeginUpdate();
            contentTree.Nodes.Add(initializeContentList());
            contentTree.EndUpdate();

        }

        /// <summary>
        /// The exception map is taken from the check states as they are at click time. Folder
        /// deletion runs over all roots before any pattern deletion, so the pattern pass sees only
        /// what the folder pass left behind.
        /// </summary>
        private void RemoveLink_Click(object sender, EventArgs e) {
            Cursor = Cursors.AppStarting;

            Dictionary<string, ToggleState> exceptions = gatherAllExceptions();

            foreach (RadTreeNode node in contentTree.Nodes) {
                removeFoldersRec(node, exceptions);
            }

            foreach (RadTreeNode node in contentTree.Nodes) {
                removeSpecialContentRec(node);
            }

            Cursor = Cursors.Default;

            // Closes whether or not deletions succeeded; the helpers swallow errors or only print
            // them to the console.
            Close();
        }

        /// <summary>
        /// Walks through grouping nodes down to the uppermost folder nodes; each of those covers its
        /// subfolders on disk. A special-content node met here is left to its own pass.
        /// </summary>
        private void removeFoldersRec(RadTreeNode node, Dictionary<string, ToggleState> exceptions) {
            if (node is SpecialContentNode) {
                return;
            }
            // The uppermost folder node starts the disk walk. Its descendants in the tree are not
            // visited by this method; their check states reach the walk only through the exception
            // map.
            if (node is RemoveableFolderNode) {
                string path = (node as RemoveableFolderNode).FolderPath;

                ToggleState parentState;
                // Folders with no entry default to Off and are left alone.
                if (!exceptions.TryGetValue(path, out parentState)) {
                    parentState = ToggleState.Off;
                }

                recursiveRemoveWithExceptions(path, exceptions, parentState);
            } else {
                foreach (RadTreeNode child in node.Nodes) {
                    removeFoldersRec(child, exceptions);
                }
            }
        }

        /// <summary>
        /// Second pass: only a SpecialContentNode that is fully On runs its deletion. Indeterminate
        /// or Off nodes are skipped, and children of a SpecialContentNode are never visited.
        /// </summary>
        private void removeSpecialContentRec(RadTreeNode node) {
            if (node is SpecialContentNode) {
                if (node.CheckState == ToggleState.On) {
                    (node as SpecialContentNode).RemoveSpecialContent();
                }
            } else {
                foreach (RadTreeNode rec in node.Nodes) {
                    removeSpecialContentRec(rec);
                }
            }
        }

        protected abstract RadTreeNode initializeContentList();

        protected abstract Image getLargeSoftwareLogo();

        protected abstract string getSoftwareName();

        protected abstract Icon getApplicationFormIcon();

        protected virtual string getTitleText() {
            return "Deinstalling " + getSoftwareName();
        }

        /// <summary>
        /// Merges the per-root maps in tree order, so when two nodes share a normalized path, the
        /// one visited later wins.
        /// </summary>
        private Dictionary<string, ToggleState> gatherAllExceptions() {
            Dictionary<string, ToggleState> ret = new Dictionary<string, ToggleState>();

            foreach (RadTreeNode root in contentTree.Nodes) {
                ret = Merge(ret, gatherAllExceptionsRec(root));
            }

            return ret;
        }

        /// <summary>
        /// Records this node's check state under its normalized path, then merges in each child's
        /// map. Because children are merged after the parent entry, a child with the same path
        /// overrides the parent.
        /// </summary>
        private Dictionary<string, ToggleState> gatherAllExceptionsRec(RadTreeNode n) {
            Dictionary<string, ToggleState> ret = new Dictionary<string, ToggleState>();

            if (n is RemoveableFolderNode) {
                ret[unifySpelling((n as RemoveableFolderNode).FolderPath)] = n.CheckState;
            }

            foreach (RadTreeNode child in n.Nodes) {
                ret = Merge(ret, gatherAllExceptionsRec(child));
            }

            return ret;
        }

        /// <summary>
        /// Copies every entry of b into a, overwriting duplicate keys, and returns a itself rather
        /// than a new dictionary.
        /// </summary>
        public static Dictionary<string, ToggleState> Merge(Dictionary<string, ToggleState> a, Dictionary<string, ToggleState> b) {
            foreach (KeyValuePair<string, ToggleState> kv in b) {
                a[kv.Key] = kv.Value;
            }
            return a;
        }

        /// <summary>
        /// An entry in the map overrides the inherited state. On deletes the files, walks into
        /// subfolders and then tries to delete the folder; Indeterminate keeps files and folder but
        /// still walks in, so checked subfolders go; Off stops. Example: root On with child x
        /// mapped Off keeps x, so the root's non-recursive Delete throws on the non-empty folder
        /// and is swallowed.
        /// </summary>
        private void recursiveRemoveWithExceptions(string dir, Dictionary<string, ToggleState> exceptions, ToggleState parentState) {
            try {
                ToggleState state;
                if (!exceptions.TryGetValue(unifySpelling(dir), out state)) {
                    state = parentState;
                }

                if (state == ToggleState.On) {
                    foreach (string file in Directory.GetFiles(dir)) {
                        try {
                            File.Delete(file);
                        } catch { }
                    }
                }

                // An Indeterminate folder passes Indeterminate down as the inherited state, so
                // unlisted folders below it are kept.
                if (state != ToggleState.Off) {
                    foreach (string subdir in Directory.GetDirectories(dir)) {
                        recursiveRemoveWithExceptions(subdir, exceptions, state);
                    }
                }

                if (state == ToggleState.On) {
                    try {
                        Directory.Delete(dir, false);
                    } catch { }
                }
            } catch (Exception e) {
                Console.WriteLine(e.ToString());
            }
        }

        /// <summary>
        /// Turns backslashes into forward slashes and lowercases the result, so C:\Data and c:/data
        /// map to the same key.
        /// </summary>
        private static string unifySpelling(string dir) {
            return dir.Replace("\\", "/").ToLower();
        }
    }
}

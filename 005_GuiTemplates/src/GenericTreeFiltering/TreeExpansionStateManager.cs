using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Telerik.WinControls.UI;

namespace GuiTemplates.GenericTreeFiltering
{
    /// <summary>
    /// This manager allows to keep the current expansion states of a treeview and to revert to
    /// a previously recorded state.<br />
    /// The default implementation assumes every TreeNode in the treeview has a unique object reference
    /// and remembers the expansion state using that matching. As a new filter is applied after
    /// recording of the current state the nodes are re-created and (depending on the applied filter)
    /// might differ even though the node e.g. retains its text.<br />
    /// To keep the expansion states in such situations use subclasses to this manager which
    /// define how internally a given node is identified uniquely.
    /// </summary>
    public class TreeExpansionStateManager : IDisposable
    { 
		/// <summary>
		/// the tree wich expansion states shall be retained
		/// </summary>
        private RadTreeView tree;
        private readonly String DEFAULTKEY = "DEFAULT";

		/// <summary>
		/// for each key a map which contains the nodes for which their (non-)expansion shall be remembered
		/// </summary>
        private Dictionary<String, Dictionary<Object, bool>> expansionStateMap = new Dictionary<String, Dictionary<Object, bool>>();

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="tree">The tree for this state manage</param>
        public TreeExpansionStateManager(RadTreeView tree)
        {
            this.tree = tree;
        }

        /// <summary>
        /// update the tree used for the expansion statess
        /// </summary>
        /// <param name="tree">The new tree for this manager</param>
        public void setTree(RadTreeView tree)
        {
            this.tree = tree;
        }

        /// <summary>
        /// Sets the current expansion state for the given key
        /// </summary>
        /// <param name="key">the key to check for. Use 'null' for the default key</param>
		public void RecordExpansionState(String key = null)
        {
            // A null key and the literal "DEFAULT" share one stored state.
            key = (key == null ? DEFAULTKEY : key);

            if (expansionStateMap.ContainsKey(key))
            {
                // The existing map is cleared rather than replaced, so states from an earlier
                // record under this key never survive into the new one.
                expansionStateMap[key].Clear();
            }
            else
            {
                expansionStateMap[key] = new Dictionary<object, bool>();
            }

            foreach (RadTreeNode node in tree.Nodes)
            {
                expansionStateRecursive(node, expansionStateMap[key], false);
            }
        }

		/// <summary>
		/// Get the key used to identify a node in the state map.<br />
		/// This defaults to the node's reference. Override to provide custom key matching
		/// </summary>
		/// <param name="node">the node for which to return the key</param>
		/// <returns>the key</returns>
		protected virtual Object getKeyForNode(RadTreeNode node)
		{
			return node;
		}


        /// <summary>
        /// Reverts the tree to the recorded expansion state for the given key
        /// </summary>
        /// <param name="key">the key to check for. Use 'null' for the default key</param>
        public void RevertTreeExpansionState(String key = null)
        {
            key = (key == null ? DEFAULTKEY : key);

            // Reverting an unrecorded key does nothing and leaves the tree as it is.
            if (expansionStateMap.ContainsKey(key))
            {
                foreach (RadTreeNode node in tree.Nodes)
                {
                    expansionStateRecursive(node, expansionStateMap[key], true);
                }
            }
        }

		/// <summary>
		/// Recursive method to iterate over all tree nodes and collect / apply their expansion state
		/// </summary>
		/// <param name="parent">the node last iterated</param>
		/// <param name="stateMap">the map for the current ney</param>
		/// <param name="applyStates">whether to revert the known state (true) or to record the current state (false)</param>
		private void expansionStateRecursive(RadTreeNode parent, Dictionary<Object, bool> stateMap, bool applyStates)
        {
			var key = this.getKeyForNode(parent);
			// In apply mode a node with no recorded state falls through to the else branch and
			// gets its current state recorded, so nodes that are new since the last record keep
			// their expansion and are remembered from then on.
			if (applyStates && stateMap.ContainsKey(key))
            {
				parent.Expanded = stateMap[key];
			}
            else
            {
				// With the default reference keys, re-created nodes never match old entries, so
				// the map gains new entries on every revert until the next record clears it.
				stateMap[key] = parent.Expanded;
            }

            // Children are visited after the parent is set, so a collapsed parent still has its
            // descendants' states applied or recorded.
            foreach (RadTreeNode subnode in parent.Nodes)
            {
                expansionStateRecursive(subnode, stateMap, applyStates);
            }
        }

        /// <summary>
        /// Only the stored states are cleared; the tree is not touched and the manager stays
        /// usable.
        /// </summary>
        public void Dispose()
        {
            foreach (var map in expansionStateMap.Values)
            {
                map.Clear();
            }
            expansionStateMap.Clear();
        }
    }



	/// <summary>
	/// Subclass of ExpansionStateManager which uses each nodes "FullPath" to remember the expansion state.
	/// As node objects are re-created during filtering etc. but the FullPath retains then identical
	/// this mixin works for them
	/// </summary>
	public class PathBasedTreeExpansionStateManager : TreeExpansionStateManager
	{
		public PathBasedTreeExpansionStateManager(RadTreeView tree)
			: base(tree)
		{
		}


		protected override Object getKeyForNode(RadTreeNode node)
		{
			// Two nodes with the same FullPath share one entry, so the last one visited decides
			// the state recorded for both.
			return node.FullPath;
		}
	}
}

/*
 * Applies the Available filter methods to a tree view by setting each node's Visible flag. Filter
 * calls initFilter on each Available method, then walks every root depth-first; if none is
 * Available, it makes all nodes visible again. For each node, FilterNode combines the methods into
 * a pair (passes, descend), and FilterRecursive keeps a node visible when it passes or when a
 * visited descendant does. Events fire before the walk, after each node that FilterRecursive
 * decides, and at the end.
 */
using System;
using System.Collections.Generic;
using Telerik.WinControls.UI;

namespace GuiTemplates.GenericTreeFiltering
{
    public class TreeFiltering
    {
        public event NodeProcessedEventHandler NodeProcessed;
        public event EventHandler FilteringFinished;
        public event EventHandler BeforeFilterering;

        private AbstractFilterMethod[] filters;

        /// <summary>
        /// Only the array reference is stored, so Available flags are read afresh on every Filter
        /// call.
        /// </summary>
        public void setMode(AbstractFilterMethod[] mode)
        {
            filters = mode;
        }

        public void Filter(RadTreeView treeView)
        {
            // With no array set, nothing happens, not even the events.
            if (filters != null)
            {
                OnBeforeFiltering();

                treeView.BeginUpdate();
                if (SelectedFilterCount > 0)
                {
                    List<AbstractFilterMethod> Available = new List<AbstractFilterMethod>();
                    

                    for (int i = 0; i < filters.Length; i++)
                    {

                        if (filters[i].Available)
                        {
                            // initFilter runs once per pass, before any node is checked, so each
                            // method reads its input controls only once.
                            filters[i].initFilter();
                            Available.Add(filters[i]);
                        }
                    }


                    foreach (RadTreeNode node in treeView.Nodes)
                    {
                        FilterRecursive(node, Available);
                    }
                }
                else
                {
                    foreach (RadTreeNode node in treeView.Nodes)
                    {
                        clearFiltersRecursive(node);
                    }
                }

                // FilteringFinished handlers run while tree updates are still suspended.
                OnFilteringFinished();
                treeView.EndUpdate();
            }
        }

        private void clearFiltersRecursive(RadTreeNode n)
        {
            n.Visible = true;

            foreach (RadTreeNode node in n.Nodes)
            {
                clearFiltersRecursive(node);
            }
        }

        private void OnNodeProcessed(RadTreeNode node)
        {
            if (NodeProcessed != null)
                NodeProcessed.Invoke(this, new NodeProcessedEventArgs(node, getAssociatedObject(node)));
        }
        private void OnFilteringFinished()
        {
            if (FilteringFinished != null)
                FilteringFinished.Invoke(this, new EventArgs());
        }
        private void OnBeforeFiltering()
        {
            if (BeforeFilterering != null)
                BeforeFilterering.Invoke(this, new EventArgs());
        }

        private bool FilterRecursive(RadTreeNode treeNode, List<AbstractFilterMethod> selectedFilter)
        {
            

            bool node_selected = false;

            if (selectedFilter != null && selectedFilter.Count > 0)
            {
                Tuple<bool,bool> x = FilterNode(treeNode, selectedFilter);
                node_selected =x.Item1;
                // When descending, every child is filtered, and the node stays visible if it
                // passed or any child ended up visible.
                if (x.Item2)
                {
                    bool node_childs = false;

                    foreach (RadTreeNode n in treeNode.Nodes)
                    {
                        // The non-short-circuit | ensures FilterRecursive runs on every child, so
                        // each child's Visible flag gets set.
                        node_childs = FilterRecursive(n, selectedFilter) | node_childs;
                    }
                    
                    node_selected |= node_childs;
                }
                else if(node_selected)//we dont go deeper, we got a hit on this one
                {
                    // A matching node that is not descended into has its whole subtree shown
                    // without checking it.
                    clearFiltersRecursive(treeNode);
                }
            }
            else
            {
                node_selected = true;
            }

            treeNode.Visible = node_selected;
            OnNodeProcessed(treeNode);
            return treeNode.Visible;
        }

        /// <summary>
        /// For example, a failing label filter that allows child inclusion and descent, plus a
        /// filter that does not deal with the node and uses the default allowGoDeeper, gives
        /// (false, true), so the node shows only through a descendant. A failing filter without
        /// child inclusion gives (false, false) at once.
        /// </summary>
        public Tuple<bool, bool> FilterNode(RadTreeNode node, List<AbstractFilterMethod> selectedFilter)
        {
            bool filterAble = true;
            bool goDeeper = false;

            foreach (AbstractFilterMethod filter in selectedFilter)
            {
                if (filter.dealsWithThisKindOfNode(node, getAssociatedObject(node)))
                {
                    bool passedFilter = filter.doFilter(node, getAssociatedObject(node));
                    bool allowAtLeastOneChild = filter.AllowsInclusionIfAtLeastAChildFits();

                    // This is an AND over the filters that deal with the node, so a node none of
                    // them deals with passes.
                    filterAble &= passedFilter;

                    if (!passedFilter && !allowAtLeastOneChild)
                    {
                        filterAble = false;
                        goDeeper = false;
                        break;
                    }
                    else
                    {
                        // Descent is ORed across filters. A passing filter adds nothing here, and
                        // a failing one adds its allowGoDeeper answer.
                        goDeeper = (!passedFilter && filter.allowGoDeeper(node, getAssociatedObject(node))) || goDeeper;
                    }
                }
                else
                {
                    goDeeper = filter.allowGoDeeper(node, getAssociatedObject(node)) || goDeeper;
                }
            }

            return new Tuple<bool,bool>(filterAble,goDeeper);
        }

        /// <summary>
        /// An ObjectValueTreeNode supplies its own object; any other node falls back to node.Value.
        /// </summary>
        private object getAssociatedObject(RadTreeNode node)
        {
            if (node is ObjectValueTreeNode)
            {
                return ((ObjectValueTreeNode)node).getAssociatedObject();
            }
            return node.Value;
        }

        /// <summary>
        /// A new list is built on every read; it is empty when no array is set.
        /// </summary>
        public List<AbstractFilterMethod> SelectedFilter
        {
            get
            {
                List<AbstractFilterMethod> selected = new List<AbstractFilterMethod>();
                if (filters != null)
                {
                    for (int i = 0; i < filters.Length; i++)
                    {
                        if (filters[i].Available)
                        {
                            selected.Add(filters[i]);
                        }
                    }
                }

                return selected;
            }
        }

        public int SelectedFilterCount
        {
            // The count is taken by building the full list each time.
            get { return this.SelectedFilter.Count; }
        }
    }
}

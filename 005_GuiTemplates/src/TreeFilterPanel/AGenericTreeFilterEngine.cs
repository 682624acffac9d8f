/*
 * Filters a RadTreeView with the selected filter methods and returns how many tested objects
 * passed and failed. Filter collects the selected methods, initializes them, orders them by
 * weight, builds one ARecursiveFilterTask per root node through buildTaskObject, and runs the
 * tasks either in parallel or one after another. Each task walks its subtree, counts into its own
 * counters and queues node changes in its own list instead of touching the tree. Only after all
 * tasks finish are the queued changes applied, inside BeginUpdate and EndUpdate. setMode or
 * ApplyFilter must be called before RefreshFiltering, because Filter reads the stored array.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Telerik.WinControls.UI;

namespace GuiTemplates.TreeFilterPanel
{
    public abstract class AGenericTreeFilterEngine
    {
        /// <summary>
        /// Set by setMode; holds all offered filter methods, selected or not.
        /// </summary>
        private IFilterMethod[] filters;

        private RadTreeView tree;

        public AGenericTreeFilterEngine(RadTreeView tree)
        {
            this.tree = tree;
        }

        public void setMode(IFilterMethod[] mode)
        {
            this.filters = mode;
        }

        /// <summary>
        /// applies the filter to the tree
        /// </summary>
        /// <param name="filter"></param>
        /// <returns>count of filtered items in a TupleList (Item1 => count of passed filters, Item2 => count of failed filters</returns>
        public Tuple<int, int> ApplyFilter(IFilterMethod[] filter)
        {
            setMode(filter);
            return this.RefreshFiltering();
        }

        /// <summary>
        /// reapplies the current filter to the tree
        /// </summary>
        /// <returns>count of filtered items in a TupleList (Item1 => count of passed filters, Item2 => count of failed filters</returns>
        public Tuple<int, int> RefreshFiltering()
        {
            return this.Filter(tree);
        }

        private Tuple<int, int> Filter(RadTreeView treeView)
        {
            int passed = 0;
            int failed = 0;
            treeView.BeginUpdate();
            IFilterMethod[] selectedTypes;


            {
                List<IFilterMethod> selectedMethods = new List<IFilterMethod>();
                // initFilter runs here, on the calling thread before any task starts, so each
                // method reads its input controls once and the tasks only see fixed values.
                for (int i = 0; i < filters.Length; i++)
                {
                    if (filters[i].IsSelected)
                    {
                        selectedMethods.Add(filters[i]);
                        filters[i].initFilter();
                    }
                }
                // Ordered by ascending numeric Weight. Since FilterObject stops at the first
                // failing method, methods early in this order run on the most objects. With no
                // method selected the array is empty and every object passes.
                selectedTypes = selectedMethods.OrderBy(f => (int)f.Weight).ToArray();
            }

            List<ARecursiveFilterTask> tasks = buildAllFilterTasks(this.tree.Nodes.ToList(), selectedTypes);

            // Each task owns its counters and operation list, so tasks share no filter state while
            // they run; Process returns only after all of them have finished.
            ARecursiveFilterTask.Process(tasks, this.allowMultiThreading(), out passed, out failed);

            // Queued changes are applied in task order after processing, on the calling thread.
            foreach (ARecursiveFilterTask task in tasks)
            {
                task.ApplyAllUIOperations();
            }

            treeView.EndUpdate();
            return new Tuple<int, int>(passed, failed);
        }

        protected virtual bool allowMultiThreading()
        {
            return true;
        }

        protected virtual List<ARecursiveFilterTask> buildAllFilterTasks(List<RadTreeNode> rootNodes, IFilterMethod[] filters)
        {
            // One task per top-level node; subclasses may override this to group nodes
            // differently.
            return rootNodes.Select(n => this.buildTaskObject(n, filters)).ToList();
        }



       
        public virtual string getFilterItemDisplayName(bool plural)
        {
            return plural ? "Items" : "Item";
        }

        /// <summary>
        /// Builds a new list on each read, empty when no mode has been set; SelectedFilterCount
        /// builds it too.
        /// </summary>
        public List<IFilterMethod> SelectedFilter
        {
            get {
                List<IFilterMethod> passed = new List<IFilterMethod>();
                if (this.filters != null)
                {
                    for (int i = 0; i < filters.Length; i++)
                    {
                        if (filters[i].IsSelected)
                        {
                            passed.Add(filters[i]);
                        }
                    }
                }
                return passed; }
        }

        public int SelectedFilterCount
        {
            get { return this.SelectedFilter.Count; }
        }
        protected abstract ARecursiveFilterTask buildTaskObject(RadTreeNode rootNode, IFilterMethod[] filters);


        /// <summary>
        /// Filters one subtree. FilterRecursive calls the hooks in this order: BeforeProcessing,
        /// then ApplyCustomLogicForNode, then the standard evaluation unless that hook returned
        /// true, then NeedToGoDeeper, and AfterProcessing after the children.
        /// </summary>
        protected abstract class ARecursiveFilterTask
        {
            private int passed = 0;
            private int failed = 0;

            private IFilterMethod[] filters;

            private RadTreeNode rootNode;

            public ARecursiveFilterTask(RadTreeNode rootNode, IFilterMethod[] filters)
            {
                this.filters = filters;
                this.rootNode = rootNode;
            }

            private void doProcess()
            {
                this.FilterRecursive(this.rootNode, ref passed, ref failed);
            }

            List<IUIChangeOperation> uiOperations = new List<IUIChangeOperation>(1000); //init with capacity, otherwise there are a lot of copy operations

            public void ApplyAllUIOperations()
            {
                foreach (IUIChangeOperation operation in this.uiOperations)
                {
                    operation.Apply();
                }
                uiOperations.Clear();//clear the list but keep capacity
            }

            /// <summary>
            /// Parallel.ForEach and the loop both return only after every task is done, so the sums
            /// below read final counters. tasks is enumerated twice, so it must yield the same
            /// tasks each time.
            /// </summary>
            public static void Process(IEnumerable<ARecursiveFilterTask> tasks, bool parallel, out int countPassed, out int countFailed)
            {
                if (parallel)
                {
                    Parallel.ForEach(tasks, Process);
                }
                else
                {
                    foreach (ARecursiveFilterTask task in tasks)
                    {
                        task.doProcess();
                    }
                }
                countPassed = 0;
                countFailed = 0;
                foreach (ARecursiveFilterTask task in tasks)
                {
                    countFailed += task.Failed;
                    countPassed += task.Passed;
                }
            }

            public int Passed
            {
                get { return this.passed; }
            }

            public int Failed
            {
                get { return this.failed; }
            }

            /// <summary>
            /// Overload taking one task so it can be passed as the body of Parallel.ForEach.
            /// </summary>
            public static void Process(ARecursiveFilterTask task)
            {
                task.doProcess();
            }

            protected virtual void FilterRecursive(RadTreeNode node, ref int counterPassed, ref int counterFailed)
            {
                this.BeforeProcessing(node);
                // A true result skips reading, testing and counting this node, but the children
                // are still visited when NeedToGoDeeper allows.
                if (!this.ApplyCustomLogicForNode(node, ref counterPassed, ref counterFailed))
                {
                    object value = this.getObjectForFilteringFromTreeNode(node);

                    // Nodes that yield no object are neither counted nor shown or hidden.
                    if (value != null)
                    {


                        bool passedAllFilters = this.FilterObject(value);
                        this.setObjectFilterStatus(value, passedAllFilters);
                        this.addUIOperation(this.applyUIEffectsForVisibility(node, passedAllFilters));

                        //test node for Filter
                        if (passedAllFilters)
                        {

                            counterPassed++;
                        }
                        else
                        {
                            counterFailed++;
                        }
                    }

                }
                if (this.NeedToGoDeeper(node))
                {
                    //recursive subnode filtering
                    foreach (RadTreeNode subNode in node.Nodes)
                    {
                        FilterRecursive(subNode, ref counterPassed, ref counterFailed);
                    }
                }

                // AfterProcessing receives the task's running totals, which include every node
                // counted earlier in this task, not only this node's subtree.
                this.addUIOperation(this.AfterProcessing(node, counterPassed, counterFailed));
            }
            protected abstract void setObjectFilterStatus(object o, bool passedAllFilters);

            /// <summary>
            /// Null operations are dropped, which is what the default AfterProcessing returns.
            /// </summary>
            protected void addUIOperation(IUIChangeOperation operation)
            {
                if (operation != null)
                {
                    this.uiOperations.Add(operation);
                }
            }

            /// <summary>
            /// Override to change how a tested node shows its result; the default sets Visible to
            /// the filter outcome.
            /// </summary>
            protected virtual IUIChangeOperation applyUIEffectsForVisibility(RadTreeNode node, bool passedAllFilters)
            {
                return new UIVisibilityChangeOperation(node, passedAllFilters);
            }

            protected virtual bool ApplyCustomLogicForNode(RadTreeNode node, ref int counterPassed, ref int counterFailed)
            {
                return false;
            }

            protected virtual void BeforeProcessing(RadTreeNode node)
            { }

            protected virtual IUIChangeOperation AfterProcessing(RadTreeNode node, int subNodesPassed, int subNodesFailed)
            {
                return null;
            }

            protected abstract bool NeedToGoDeeper(RadTreeNode node);

            protected abstract object getObjectForFilteringFromTreeNode(RadTreeNode node);

            /// <summary>
            /// Runs the methods in array order and stops after the first failure. Example: with
            /// methods A, B and C where B fails, C is never called and the result is false. With no
            /// methods the result is true.
            /// </summary>
            public bool FilterObject(object o)
            {
                bool passedAllFilters = true;

                for (int i = 0; i < filters.Length && passedAllFilters; i++)
                {
                    passedAllFilters = passedAllFilters && filters[i].doesObjectPassFilter(o);
                }

                return passedAllFilters;
            }

            /// <summary>
            /// Queued change bound to one node, applied later by ApplyAllUIOperations.
            /// </summary>
            protected abstract class AUIChangeOperation : IUIChangeOperation
            {
                protected RadTreeNode node;
                protected AUIChangeOperation(RadTreeNode node)
                {
                    this.node = node;
                }

                public abstract void Apply();
            }

            protected class UIVisibilityChangeOperation : AUIChangeOperation
            {
                protected bool visible;
                public UIVisibilityChangeOperation(RadTreeNode node, bool isVisible) : base(node)
                {
                    this.visible = isVisible;
                }

                public override void Apply()
                {
                    this.node.Visible = visible;
                }
            }

            protected class UITextChangeOperation : AUIChangeOperation
            {
                protected string newText;
                public UITextChangeOperation(RadTreeNode node, string newText)
                    : base(node)
                {
                    this.newText = newText;
                }

                public override void Apply()
                {
                    this.node.Text = this.newText;
                }
            }

            /// <summary>
            /// Applies several operations in the given order, letting a hook that returns a single
            /// operation queue more than one change.
            /// </summary>
            protected class UIMultiChangeOperation : IUIChangeOperation
            {
                private IUIChangeOperation[] operations;


                public UIMultiChangeOperation(params IUIChangeOperation[] operations)
                {
                    this.operations = operations;
                }

                public void Apply()
                {
                    foreach (IUIChangeOperation operation in this.operations)
                    {
                        operation.Apply();
                    }
                }
            }
            
            protected interface IUIChangeOperation
            {
                void Apply();
            }
        }
    }
}

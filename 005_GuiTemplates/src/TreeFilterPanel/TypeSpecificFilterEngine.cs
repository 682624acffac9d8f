/*
 * Filters only the nodes that are instances of a given type, using the node itself as the object
 * handed to the filter methods.
 */
using System;
using Telerik.WinControls.UI;

namespace GuiTemplates.TreeFilterPanel
{
    public class TypeSpecificFilterEngine : AGenericTreeFilterEngine
    {
        private Type filterType;

        public TypeSpecificFilterEngine(RadTreeView tree, Type filterType) : base(tree)
        {
            this.filterType = filterType;
        }
    
        protected override ARecursiveFilterTask buildTaskObject(RadTreeNode rootNode, IFilterMethod[] filters)
        {
            return new TypeSpecificFilterTask(filterType, rootNode, filters);
        }

        protected class TypeSpecificFilterTask : ARecursiveFilterTask
        {
            private Type filterType;
            public TypeSpecificFilterTask(Type type, RadTreeNode rootNode, IFilterMethod[] filters) : base(rootNode, filters)
            {
                this.filterType = type;
            }

            protected override object getObjectForFilteringFromTreeNode(RadTreeNode node)
            {
                // Other nodes return null, so the engine neither counts them nor shows or hides
                // them.
                if (filterType.IsInstanceOfType(node))
                {
                    return node;
                }
                return null;
            }

            protected override void setObjectFilterStatus(object o, bool passedAllFilters)
            { }

            /// <summary>
            /// Descent stops at a matching node, so nodes below it are never visited even if they
            /// match too; non-matching nodes pass through to their children.
            /// </summary>
            protected override bool NeedToGoDeeper(RadTreeNode node)
            {
                return !filterType.IsInstanceOfType(node);
            }

        }
    }
}

/*
 * Tree node that supplies its own associated object, which filtering passes to filter methods
 * instead of node.Value.
 */
using System;
using Telerik.WinControls.UI;

namespace GuiTemplates.GenericTreeFiltering
{
    public abstract class ObjectValueTreeNode: RadTreeNode
    {
        public ObjectValueTreeNode():base()
        {
        }
        public ObjectValueTreeNode(String txt)
            : base(txt)
        {
        }

        public abstract object getAssociatedObject();
    }
}

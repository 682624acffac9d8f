/*
 * Carries a node that tree filtering has just processed, together with its associated object, to
 * NodeProcessed handlers.
 */
using System;
using Telerik.WinControls.UI;

namespace GuiTemplates.GenericTreeFiltering
{
    [Serializable]
    public class NodeProcessedEventArgs: EventArgs
    {
        public RadTreeNode Node
        {
            get;
            set;
        }

        public object Value
        {
            get;
            set;
        }

        public NodeProcessedEventArgs(RadTreeNode node, object value)
        {
            this.Node = node;
            this.Value = value;
        }
    }
}

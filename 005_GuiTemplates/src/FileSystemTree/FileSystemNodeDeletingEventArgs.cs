/*
 * Event data that carries the tree node about to be deleted, plus a Cancel flag that starts false
 * and that handlers may set.
 */
using System;
using Telerik.WinControls.UI;

namespace GuiTemplates.FileSystemTree
{
    public class FileSystemNodeDeletingEventArgs : EventArgs
    {
        public RadTreeNode Node { get; set; }

        public bool Cancel { get; set; }

        public FileSystemNodeDeletingEventArgs(RadTreeNode node)
        {
            this.Node = node;
            this.Cancel = false;
        }
    }
}

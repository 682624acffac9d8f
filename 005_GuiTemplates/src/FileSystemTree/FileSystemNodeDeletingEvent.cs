/*
 * Declares the handler signature for events that carry FileSystemNodeDeletingEventArgs.
 */
namespace GuiTemplates.FileSystemTree
{
    public delegate void FileSystemNodeDeletingEvent(object sender, FileSystemNodeDeletingEventArgs e);
}

/*
 * Folder node contract: settable Text and a way to refresh its count.
 */
namespace GuiTemplates.FileSystemTree
{
    public interface IFolderNode
    {
        void RefreshFolderCount();
        string Text { get; set; }
    }
}

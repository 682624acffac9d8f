using Telerik.WinControls.UI;

namespace GuiTemplates.BGSGUIDesign
{
    /// <summary>
    /// Event Arguments for checking which page has been changed
    /// </summary>
    public delegate void SelectedPageChangedEventHandler(object sender, SelectedPageChangedEventArgs e);
}

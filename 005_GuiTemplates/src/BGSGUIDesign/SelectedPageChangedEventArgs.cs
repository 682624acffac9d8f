using System;
using Telerik.WinControls.UI;

namespace GuiTemplates.BGSGUIDesign
{
    /// <summary>
    /// This event handler let us control when perspective changes
    /// </summary>
    public class SelectedPageChangedEventArgs : EventArgs
    {
        public BGSMenuPanel lastPage;
        public BGSMenuPanel newPage;
        /// <summary>
        /// Set by a SelectedPageChanging handler to stop the switch; SelectedPageChanged ignores
        /// it.
        /// </summary>
        public bool Cancel = false;


        public SelectedPageChangedEventArgs(BGSMenuPanel lastPage, BGSMenuPanel newPage)
        {
            this.lastPage = lastPage;
            this.newPage = newPage;
        }
    }
}

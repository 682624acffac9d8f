/*
 * Holds the controls and state for one keyed plotting context. It pairs a PlottingItemCollection
 * built with this context and a RadDock whose document container hosts a recursive split panel
 * that fills it. It also keeps a map from selection items to tab strips and the set of currently
 * selected items. Closing a dock window whose Tag is a ContextSelectionMenuItem is cancelled and
 * routed through that menu item's click.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Telerik.WinControls.UI.Docking;

namespace GuiTemplates
{
    public class PlottingContext
    {
        public readonly string Key;
        public readonly PlottingItemCollection ItemCollection;
        public readonly RecursiveAutoSplitContainer SplitPanel = new RecursiveAutoSplitContainer(Orientation.Horizontal,new Padding(1));
        public readonly Telerik.WinControls.UI.Docking.RadDock DockPanel; 
        public readonly DocumentContainer DocumentContainer;
        public readonly Dictionary<PlottingSelectionItem,DocumentTabStrip> PanelStock;
        public bool NeedsRefresh;

        public readonly HashSet<PlottingSelectionItem> CurrentlySelected = new HashSet<PlottingSelectionItem>();


        public PlottingContext(string key)
        {
            Key = key;
            ItemCollection = new PlottingItemCollection(this);

            DockPanel = new Telerik.WinControls.UI.Docking.RadDock();
            DocumentContainer = new DocumentContainer(DockPanel);
            DocumentContainer.SizeInfo.SizeMode = SplitPanelSizeMode.Fill;

            DockPanel.DockWindowClosing += DockPanel_DockWindowClosing;

            DockPanel.Controls.Add(DocumentContainer);
            DockPanel.Dock = DockStyle.Fill;
            SplitPanel.Dock = DockStyle.Fill;
            DocumentContainer.Controls.Add(SplitPanel);

            PanelStock = new Dictionary<PlottingSelectionItem, DocumentTabStrip>();
        }

        /// <summary>
        /// Instead of closing directly, the window stays open and the menu item is clicked, so a
        /// close is handled through the menu item's click, like unchecking it.
        /// </summary>
        void DockPanel_DockWindowClosing(object sender, DockWindowCancelEventArgs e)
        {
            if (e.NewWindow.Tag != null && e.NewWindow.Tag is ContextSelectionMenuItem)
            {
                e.Cancel = true;
                ((ContextSelectionMenuItem)e.NewWindow.Tag).PerformClick();
            }
        }

        /// <summary>
        /// The key serves as the display text.
        /// </summary>
        public override string ToString()
        {
            return Key;
        }
    }
}

/*
 * Wraps a RadPageView in a borderless menu panel and lets the shown page veto a tab switch. Before
 * the selection changes, the panel asks the current page through LoosingFocus, and a page
 * implementing IFocusableGuiElement that answers false cancels the switch. After a switch the
 * panel raises its own SelectedPageChanged, with itself as sender and the new page as argument.
 */
using GuiTemplates.BGSGUIDesign;
using System;
using System.Drawing;
using System.Windows.Forms;
using Telerik.WinControls.UI;

namespace GuiTemplates
{
    public class DatabasePanelTemplate : BGSMenuPanel
    {
        /// <summary>
        /// If the user changed the selected page.
        /// </summary>
        public event System.EventHandler<RadPageViewPage> SelectedPageChanged;

        private RadPageView databaseViewTabs = new RadPageView();
        private EnvironmentVariables.SoftwareVersionType softwareVersion = EnvironmentVariables.SoftwareVersionType.THIRD_PARTY;

        /// <summary>
        /// Constructor, creates the overall panel containing the pageview.
        /// </summary>
        public DatabasePanelTemplate(EnvironmentVariables.SoftwareVersionType softwareVersion)
        {
            databaseViewTabs.Dock = DockStyle.Fill;
            this.softwareVersion = softwareVersion;
            // The strip-specific settings below go through this cast, so they assume the page view
            // uses its strip view element.
            RadPageViewStripElement viewElement = databaseViewTabs.ViewElement as RadPageViewStripElement;
            databaseViewTabs.ViewElement.ContentArea.BackColor = TemplateColors.BACKCOLOR;
            viewElement.BackColor = Color.Transparent;
            databaseViewTabs.BackColor = Color.Transparent;
            databaseViewTabs.ViewElement.ContentArea.Padding = new Padding(0);
            databaseViewTabs.ViewElement.ContentArea.BorderColor = TemplateColors.BORDER_DARK;
            viewElement.StripButtons = StripViewButtons.Scroll;

            this.PanelElement.PanelBorder.Width = 0;

            databaseViewTabs.SelectedPageChanging += profileTabs_SelectedPageChanging;
            // Re-raised with the newly selected page in place of the page view's own event
            // arguments.
            databaseViewTabs.SelectedPageChanged += (s, e) => { if (SelectedPageChanged != null) SelectedPageChanged(this, databaseViewTabs.SelectedPage); };
            this.Controls.Add(databaseViewTabs);
        }

        /// <summary>
        /// Adds a custom page to the pageview.
        /// </summary>
        public void addCustomPages(RadPageViewPage customPage)
        {
            // Besides adding the page, makes the tab strip's item container visible so the tab
            // headers show.
            databaseViewTabs.Pages.Add(customPage);
            ((RadPageViewStripElement)databaseViewTabs.ViewElement).ItemContainer.Visibility = Telerik.WinControls.ElementVisibility.Visible;
        }

        /// <summary>
        /// Checks if users can change the selected page, useful if there are unsaved changes.
        /// </summary>
        public override bool LoosingFocus()
        {
            // True when no page is selected, when the page does not implement
            // IFocusableGuiElement, or when the page itself agrees to lose focus.
            return databaseViewTabs.SelectedPage == null || !(databaseViewTabs.SelectedPage is IFocusableGuiElement) || ((IFocusableGuiElement) databaseViewTabs.SelectedPage).LoosingFocus();
        }

        private void profileTabs_SelectedPageChanging(object sender, RadPageViewCancelEventArgs e)
        {
            // Whenever LoosingFocus returns false the switch is cancelled and the current page
            // stays selected.
            e.Cancel = !this.LoosingFocus();
        }
    }
}

/*
 * Shows each AbstractPropertiesProfile as a tab holding a PropertiesProfileTabPanel inside a
 * RadPageView. The panels are kept in profilePanels so that rebuild can refresh them, and their
 * PropertyCollectionNodeAdded events are forwarded with the original sender. A tab switch is
 * cancelled when the current page's LoosingFocus returns false, and a completed switch is reported
 * through SelectedPageChanged. The tab strip is collapsed while exactly one page exists, and shown
 * once there are more pages or a custom page is added.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;

using EnvironmentVariables;
using GuiTemplates;
using Telerik.WinControls.UI;
using GuiTemplates.BGSGUIDesign;

namespace PropertiesManagerNS.GUIElements {
	public class PropertiesProfilePanel : BGSMenuPanel
	{
		/// <summary>
		/// Page wrapper that takes its tab text from the profile name and passes rebuild,
		/// getProfile and LoosingFocus on to its panel. SetFocus does nothing.
		/// </summary>
		public class PropertiesProfileTabPage : RadPageViewPage, IFocusableGuiElement
		{
			private PropertiesProfileTabPanel panel;
			public PropertiesProfileTabPage(PropertiesProfileTabPanel panel)
			{
				this.panel = panel;
				Dock = DockStyle.Fill;
				Controls.Add(panel);
				
				Text = panel.getProfile().getName();
			}
			public void rebuild()
			{
				panel.rebuild();
			}
			public AbstractPropertiesProfile getProfile()
			{
				return panel.getProfile();
			}
			
			public bool LoosingFocus()
			{
				return panel.LoosingFocus();
			}
			public void SetFocus() { }
		}

		#region Events
        /// <summary>
        /// Carries the newly selected page. addCustomPages also raises it.
        /// </summary>
        public event EventHandler<RadPageViewPage> SelectedPageChanged;
		/// <summary>
		/// Forwarded from the tab panels; the sender is the tab panel, not this panel.
		/// </summary>
		public event EventHandler<PropertyCollectionNode> PropertyCollectionNodeAdded;
		#endregion

		#region Variables
		//The tab panel.
		private RadPageView profileTabs = new RadPageView();
		private bool readonlyMode;
		private SoftwareVersionType softwareVersion = SoftwareVersionType.NEWEST_STATE;
		/// <summary>
		/// Holds only the profile panels. Custom pages added through addCustomPages are not in this
		/// list and are not rebuilt.
		/// </summary>
		private List<PropertiesProfileTabPanel> profilePanels = new List<PropertiesProfileTabPanel>();

		//allow that user is able to see schemas from the input files.
		private bool showSchemas = true;
		//allow that user is able to create new schemas.
		private bool allowCreatingSchemas = true;
		#endregion

		#region Public Methods

		/**
		* C.Tor
		**/
		public PropertiesProfilePanel(AbstractPropertiesProfile[] profiles, SoftwareVersionType softwareVersion, bool showSchemas = true, bool allowCreatingSchemas = true, bool readonlyMode = false)
		{
			profileTabs.Dock = DockStyle.Fill;
			this.readonlyMode = readonlyMode;

			this.showSchemas = showSchemas;
			this.allowCreatingSchemas = allowCreatingSchemas;
			
			this.softwareVersion = softwareVersion;
			var viewElement = (profileTabs.ViewElement as RadPageViewStripElement);
			(profileTabs.ViewElement.ContentArea).BackColor = TemplateColors.BACKCOLOR;
			viewElement.BackColor = System.Drawing.Color.Transparent;
			profileTabs.BackColor = System.Drawing.Color.Transparent;

			profileTabs.ViewElement.ContentArea.Padding = new Padding(0);
			profileTabs.ViewElement.ContentArea.BorderColor = TemplateColors.BORDER_DARK;
			viewElement.StripButtons = StripViewButtons.Scroll;

            base.PanelElement.PanelBorder.Width = 0;
            
			profileTabs.SelectedPageChanging += profileTabs_SelectedPageChanging;
			profileTabs.SelectedPageChanged += profileTabs_SelectedPageChanged;
			// setProfiles removes profileTabs from Controls, so the control is added only after
			// that call, exactly once.
			setProfiles(profiles);

			Controls.Add(profileTabs);
		}

		/**
		* Remove the Shadow around the PageView.
		**/
		public void removePageViewRelatedPadding()
		{
			// Sets zero padding on the page view and its view element, and keeps one pixel at the
			// bottom of the content area.
			profileTabs.Padding = new Padding(0);
			profileTabs.ViewElement.Padding = new Padding(0);
			profileTabs.ViewElement.ContentArea.Padding = new Padding(0, 0, 0, 1);
		}
		#endregion

		#region Private Methods
		void profileTabs_SelectedPageChanged(object sender, EventArgs e)
		{
            if (SelectedPageChanged != null) { SelectedPageChanged(this, profileTabs.SelectedPage); }
		}

		void profileTabs_SelectedPageChanging(object sender, RadPageViewCancelEventArgs e)
		{
			// SelectedPage is null before any page is selected. Pages that are not
			// IFocusableGuiElement never block the switch.
			if (profileTabs.SelectedPage != null && profileTabs.SelectedPage is IFocusableGuiElement)
			{
				// A false result from LoosingFocus keeps the current page selected.
				e.Cancel = !((IFocusableGuiElement)profileTabs.SelectedPage).LoosingFocus();
			}
		}
		#endregion
		/**
		* Rebuild the UI-Elements (and only the UI-elements) because of a changing state of the software level.
		**/
		public void rebuild()
		{
			//Rebuild each page which is attached to this panel.
			foreach (PropertiesProfileTabPanel p in profilePanels)
			{
                p.rebuild();
            }
		}

		/**
		* Set the Profiles which should be shown on this panel.
		**/
		private void setProfiles(AbstractPropertiesProfile[] profiles)
		{
			// A null array leaves the existing pages and subscriptions untouched.
			if (profiles != null)
			{
                Controls.Remove(profileTabs);

                if (profilePanels != null)
				{
					foreach (PropertiesProfileTabPanel p in profilePanels)
					{
                        // Old panels are unsubscribed before they are dropped, so they no longer
                        // forward node events to this panel.
                        p.PropertyCollectionNodeAdded -= PropertiesProfilePanel_PropertyCollectionNodeAdded;
					}
				}
				profilePanels.Clear();
                // Clearing Pages also removes any custom pages.
                profileTabs.Pages.Clear();
                
				//adding new ones.
				for (int i = 0; i < profiles.Length; i++)
				{
					addProfilePage(profiles[i]);
				}
			}
		}

        /// <summary>
        /// Public, so profiles can be added after construction. exclusionList is passed unchanged
        /// to the new tab panel.
        /// </summary>
        public void addProfilePage(AbstractPropertiesProfile profile, HashSet<string> exclusionList = null)
        {
            // Schemas are shown, or can be created, only when the profile allows user schemas and
            // the matching panel flag is also set.
            PropertiesProfileTabPanel ppanel = new PropertiesProfileTabPanel(profile, softwareVersion, profile.allowUserSchemas() && showSchemas, profile.allowUserSchemas() && allowCreatingSchemas, readonlyMode, null, exclusionList);
            ppanel.PropertyCollectionNodeAdded += PropertiesProfilePanel_PropertyCollectionNodeAdded;

            profilePanels.Add(ppanel);
            // The page count checked below includes custom pages, so a profile page added after a
            // custom page leaves the strip visible.
            profileTabs.Pages.Add(new PropertiesProfileTabPage(ppanel));

            //Show or hide the tabs depending on the number of tabs.
            if (profileTabs.Pages.Count == 1)
            {
                ((RadPageViewStripElement)profileTabs.ViewElement).ItemContainer.Visibility = Telerik.WinControls.ElementVisibility.Collapsed;
                // With one page the strip is collapsed and the panel padding becomes 6, 24, 6, 6
                // with no view padding. From the second page on, the strip is shown and the
                // padding moves from the panel to the view element.
                Padding = new Padding(6, 24, 6, 6);
                profileTabs.ViewElement.Padding = new Padding(0);
            }
            else
            {
                ((RadPageViewStripElement)profileTabs.ViewElement).ItemContainer.Visibility = Telerik.WinControls.ElementVisibility.Visible;
                Padding = new Padding(0);
                profileTabs.ViewElement.Padding = new Padding(5);
            }    
        }

        private void PropertiesProfilePanel_PropertyCollectionNodeAdded(object sender, PropertyCollectionNode e)
        {
            if (PropertyCollectionNodeAdded != null)
            {
                PropertyCollectionNodeAdded(sender, e);
            }
        }

        /// <summary>
        /// Shows the strip whatever the page count is, then raises SelectedPageChanged with the
        /// currently selected page, which may not be the page just added.
        /// </summary>
        public void addCustomPages(Telerik.WinControls.UI.RadPageViewPage customPage)
        {
            this.profileTabs.Pages.Add(customPage);
            ((RadPageViewStripElement)this.profileTabs.ViewElement).ItemContainer.Visibility = Telerik.WinControls.ElementVisibility.Visible;
            profileTabs_SelectedPageChanged(this.profileTabs, null);
        }

        #region IFocusableGuiElement
        /// <summary>
        /// Asks the selected page when it is focusable; otherwise falls back to the base panel's
        /// answer.
        /// </summary>
        public override bool LoosingFocus()
        {
            if(profileTabs.Pages.Count > 0 && profileTabs.SelectedPage is IFocusableGuiElement)
            {
                return ((IFocusableGuiElement)profileTabs.SelectedPage).LoosingFocus();
            }
            return base.LoosingFocus();
        }
        #endregion
    }
}

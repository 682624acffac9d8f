/*
 * A tab page that stores a minimum SoftwareVersionType and admits any level at or above it;
 * VersionedPageView.TryAdd checks this before adding the page.
 */
using System;
using Telerik.WinControls.UI;
using EnvironmentVariables;

namespace GuiTemplates.VersionedViews {
    public class VersionedPage : RadPageViewPage {
        private SoftwareVersionType myRequiredClearanceLevel;

        /// <summary>
        /// This constructor leaves the required level at the enum's default value, and Text and
        /// Padding unset.
        /// </summary>
        public VersionedPage() {

        }

        public VersionedPage(String text, SoftwareVersionType minimumVersion = SoftwareVersionType.GUI_DEMO) {
            myRequiredClearanceLevel = minimumVersion;
            base.Padding = new System.Windows.Forms.Padding(0);
            this.Text = text;
        }

        /// <summary>
        /// Compares by enum order, so a user level at or above the stored minimum gets access.
        /// </summary>
        public bool canBeAccessedBy(SoftwareVersionType userClearanceLevel) {
            return userClearanceLevel >= myRequiredClearanceLevel;
        }
    }
}

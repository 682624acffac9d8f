/*
 * A strip-style page view that only takes VersionedPage instances whose minimum level the view's
 * own clearance level meets, and hides the tab strip while it holds one page or none. Adding or
 * removing a page reruns the header-visibility check, and so does every paint. Paint also copies
 * DrawContentAreaBorder onto the content area, so a change to that property shows on the next
 * repaint.
 */
using System;
using System.Linq;
using Telerik.WinControls.UI;
using EnvironmentVariables;
using Telerik.WinControls;
using System.Windows.Forms;
using Telerik.WinControls.UI.Docking;
using Telerik.WinControls.Localization;
using System.ComponentModel;

namespace GuiTemplates.VersionedViews {
    public class VersionedPageView : RadPageView {
        private SoftwareVersionType myClearanceLevel;
        private RadPageViewStripElement strip;
        private bool drawContentAreaBorder = true;

        /// <summary>
        /// buttons defaults to the bitwise complement of None's bits.
        /// </summary>
        public VersionedPageView(SoftwareVersionType clearanceLevel,StripViewAlignment alignment = StripViewAlignment.Top,StripViewButtons buttons = ~StripViewButtons.None) {
            this.myClearanceLevel = clearanceLevel;
            // The strip setup below needs the view element to be a strip element, because the
            // as-cast gives null otherwise.
            this.strip = this.ViewElement as RadPageViewStripElement;
            this.strip.StripAlignment = alignment;
            this.strip.StripButtons = buttons;
            this.strip.BackColor = TemplateColors.BACKCOLOR;
            this.strip.ContentArea.NumberOfColors = 1;
            this.ViewElement.Padding = new Padding(0);
            this.ViewElement.ContentArea.Padding = new Padding(0);

            this.PageAdded += VersionedPageView_PagesChanged;
            this.PageRemoved += VersionedPageView_PagesChanged;

            this.ViewElement.ContentArea.BorderColor = TemplateColors.BORDER_DARK;
            this.ViewElement.BorderColor = TemplateColors.BORDER_DARK;
            this.Paint += VersionedPageView_Paint;
        }

        /// <summary>
        /// When the page's minimum level is above this view's level, the page is not added and the
        /// method returns false.
        /// </summary>
        public Boolean TryAdd(VersionedPage page) {
            if (page.canBeAccessedBy(this.myClearanceLevel)) {
                this.Pages.Add(page);
                return true;
            }
            return false;
        }

        #region logic
        private void VersionedPageView_Paint(object sender, PaintEventArgs e) {
            this.strip.ContentArea.DrawBorder = drawContentAreaBorder;
            checkHeaderVisibility();
        }

        private void VersionedPageView_PagesChanged(object sender, RadPageViewEventArgs e) {
            checkHeaderVisibility();
        }

        private void checkHeaderVisibility() {
            // With zero or one page the tab headers collapse, so a single page shows without a tab
            // row.
            if (Pages.Count <= 1) {
                strip.ItemContainer.Visibility = ElementVisibility.Collapsed;
            } else {
                strip.ItemContainer.Visibility = ElementVisibility.Visible;
            }
        }
        #endregion

        #region accessors/modifiers
        /// <summary>
        /// DefaultValue only informs the designer, and the field initializer is what actually makes
        /// the value true.
        /// </summary>
        [DefaultValue(true)]
        public bool DrawContentAreaBorder {
            get { return drawContentAreaBorder; }
            set { drawContentAreaBorder = value; }
        }
        #endregion
    }
}

using System;
using System.Drawing;
using System.Windows.Forms;
using Telerik.WinControls;
using Telerik.WinControls.UI;

namespace GuiTemplates {
    /// <summary>
    /// Template for the settings dialog of an ASession
    /// </summary>
    public abstract partial class AExperimentSettingsForm : TELVOTROSmartSizeForm {
        /// <summary>
        /// Constructs a template form for an ASession's settings.
        /// </summary>
        /// <param name="icon">Icon to use in the upper left corner of the form</param>
        protected AExperimentSettingsForm(Icon icon) : base("EXPERIMENT_SETTINGS") {
            Icon = icon;
            InitializeComponent();

            // Behaves as a child dialog: no taskbar entry, centred on its owner.
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;

            //PageView initialization to make it look nice
            pageView.BackColor = Color.White;
            pageView.ViewElement.BackColor = Color.White;
            pageView.Padding = new Padding(0);
            pageView.ViewElement.Padding = new Padding(0);
            // Only a 1 px bottom border remains, separating the pages from the link strip.
            pageView.ViewElement.ContentArea.Padding = new Padding(0, 0, 0, 1);
            pageView.ViewElement.ContentArea.BorderBoxStyle = BorderBoxStyle.FourBorders;
            pageView.ViewElement.ContentArea.BorderTopWidth = 0;
            pageView.ViewElement.ContentArea.BorderRightWidth = 0;
            pageView.ViewElement.ContentArea.BorderLeftWidth = 0;
            pageView.ViewElement.ContentArea.BorderBottomWidth = 1;

            //Setting up default outcome
            DialogResult = DialogResult.Cancel;

            //Hooking up two links available to the user: confirm & cancel
            confirmLink.Click += ConfirmLink_Click;
            // DialogResult defaults to Cancel, so closing by the window's X counts as cancel;
            // ConfirmLink_Click overrides must set their own result.
            cancelLink.Click += CancelLink_Click;
        }

        /// <summary>
        /// Hook for cancel link clicked.
        /// </summary>
        protected void CancelLink_Click(object sender, EventArgs e) {
            DialogResult = DialogResult.Cancel;
            // When shown with ShowDialog, setting DialogResult already hides the form; Close also
            // covers modeless use.
            Close();
        }

        /// <summary>
        /// Hook for confirm link clicked.
        /// </summary>
        protected abstract void ConfirmLink_Click(object sender, EventArgs e);

        /// <summary>
        /// Resets all settings to their default value.
        /// </summary>
        public abstract void clear();
    }
}

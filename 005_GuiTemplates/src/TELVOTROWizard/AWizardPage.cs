using EnvironmentVariables;
using System.Windows.Forms;

namespace GuiTemplates.TELVOTROWizard
{
    /// <summary>
    /// One step of a TELVOTROWizardForm. It is handed the shared result object when it is shown,
    /// validates on Next/Finish (and Previous), may ask to be skipped, and gives the result object
    /// on to the next step. A page can drive its wizard through ParentWizard.
    /// </summary>
    public abstract class AWizardPage<ResultObject> : UserControl
    {
        protected ResultObject result;

        public TELVOTROWizardForm<ResultObject> ParentWizard { get; set; }

        protected AWizardPage()
        {
            Dock = DockStyle.Fill;
        }

        /// <summary>
        /// Pages above the wizard's edition are left out.
        /// </summary>
        public virtual SoftwareVersionType MinimumSoftwareVersion { get { return SoftwareVersionType.Undefined; } }

        /// <summary>
        /// Validates the page before the wizard moves on (finishing: the move ends the wizard;
        /// userClick: the user asked, not the wizard itself); false keeps the page.
        /// </summary>
        public abstract bool OnNextClick(bool finishing, bool userClick);

        public virtual bool OnBackClick()
        {
            return true;
        }

        public virtual void SetResultContainer(ResultObject result, NavigationType navigationType)
        {
            this.result = result;
        }

        public virtual ResultObject GetResultContainer()
        {
            return result;
        }

        public virtual void GotSelected()
        {
        }

        public virtual bool skipThisPage(NavigationType navigationType)
        {
            return false;
        }

        public virtual SkipToFinishMode getSkipToFinishMode()
        {
            return SkipToFinishMode.NONE;
        }

        public virtual string getNavBarName()
        {
            return null;
        }

        public virtual string getTitelText()
        {
            return null;
        }

        public virtual void CleanupForDisposal()
        {
        }
    }
}

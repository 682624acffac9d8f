/*
 * Runs a multi-page wizard over an array of pages that share one result object, which is taken
 * from the outgoing page and handed to the incoming one on every move. The Next, Back and nav bar
 * links all reach setPage, which shows one page at a time and moves on again when a page asks to
 * be skipped. Finish can run the remaining pages without showing them, checking each in turn.
 * currentIndex is -1 until Initialize shows the first page, so SelectedPage and LastPage need
 * Initialize to have run with at least one page.
 */
using EnvironmentVariables;
using System;
using System.Linq;
using System.Windows.Forms;

namespace GuiTemplates.TELVOTROWizard
{
    /// <summary>
    /// Passed to pages through SetResultContainer and skipThisPage; setPage reports every move that
    /// is not exactly one step forward as FROM_PREVIOUS_CLICK, including nav bar jumps.
    /// </summary>
    public enum NavigationType
    {
        FROM_NEXT_CLICK, FROM_PREVIOUS_CLICK, FROM_FINISH_CLICK, FROM_JUMP
    }

    /// <summary>
    /// Read from the current page: NONE shows the finish link only on the last page; TOLASTPAGE
    /// runs the pages in between and then shows the last page; FINISHANDCLOSE runs all remaining
    /// pages and closes the form.
    /// </summary>
    public enum SkipToFinishMode
    {
        TOLASTPAGE = 1, FINISHANDCLOSE = 2, NONE = 0
    }

    public partial class TELVOTROWizardForm<ResultObject> : TELVOTROSmartSizeForm
    {
        protected AWizardPage<ResultObject>[] pages;
        protected ResultObject resultObject;
        /// <summary>
        /// -1 means no page is shown yet; setPage then skips reading the result from an outgoing
        /// page and leaves the nav bar unchanged.
        /// </summary>
        protected int currentIndex = -1;
        private SoftwareVersionType currentSoftwareVersion;

        /// <summary>
        /// Shows no pages, so a subclass must call Initialize. The virtual getters and enableNavBar
        /// run here, before the body of any derived constructor.
        /// </summary>
        protected TELVOTROWizardForm(SoftwareVersionType currentSoftwareVersion, string name = "TELVOTRO_Wizard") : base(name)
        {
            this.currentSoftwareVersion = currentSoftwareVersion;
            InitializeComponent();
            Text = name;
            
            ShowInTaskbar = false;
            MinimizeBox = false;
            
            titelLabel.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            // With FourBorders and the bottom, left and right widths set to zero, only the top
            // border is drawn.
            titelPanel.PanelElement.PanelBorder.BoxStyle = Telerik.WinControls.BorderBoxStyle.FourBorders;
            titelPanel.PanelElement.PanelBorder.BottomWidth = 0;
            titelPanel.PanelElement.PanelBorder.LeftWidth = 0;
            titelPanel.PanelElement.PanelBorder.RightWidth = 0;
            titelPanel.PanelElement.PanelBorder.TopColor = TemplateColors.BORDER_LIGHT;
            titelPanel.PanelElement.PanelBorder.LeftColor = TemplateColors.BORDER_LIGHT;
            titelPanel.PanelElement.PanelBorder.RightColor = TemplateColors.BORDER_LIGHT;

            buttonPanel.PanelElement.PanelBorder.Width = 0;

            navBar.Visible = enableNavBar();

            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;

            forwardLink.Click += ForwardLink_Click;
            previousLink.Click += PreviousLink_Click;

            finishLink.Click += FinishLink_Click;

            forwardLink.Text = getNextText();
            finishLink.Text = getFinishText();
            previousLink.Text = getBackText();

            previousLink.AutoSize = true;
            forwardLink.AutoSize = true;
            finishLink.AutoSize = true;
        }

        private void FinishLink_Click(object sender, EventArgs e)
        {
            // On success the loop continues from the next page. With 5 pages on page 1 and
            // TOLASTPAGE, the bound is 4, so pages 2 and 3 get the result, GotSelected and a
            // validating OnNextClick without being shown, and then page 4 is shown. With
            // FINISHANDCLOSE the bound is 5, and the form closes if pages 2 to 4 all pass.
            Cursor = Cursors.AppStarting;
            if (SelectedPage.OnNextClick(true, true))
            {
                resultObject = SelectedPage.GetResultContainer();

                SkipToFinishMode skipMode = SelectedPage.getSkipToFinishMode();
                // Exclusive upper bound of the loop below, not a start index.
                int beginIndex = (skipMode == SkipToFinishMode.TOLASTPAGE) ? pages.Length - 1 : pages.Length;
                int errorPageIndex = -1;

                for (int i = currentIndex + 1; i < beginIndex; i++)
                {
                    currentIndex = i;
                    pages[i].SetResultContainer(resultObject, NavigationType.FROM_FINISH_CLICK);
                    pages[i].GotSelected();
                    resultObject = pages[i].GetResultContainer();

                    if (!pages[i].OnNextClick(true, false))
                    {
                        errorPageIndex = i;
                        break;
                    }
                }
                
                // A failing page is shown, and setPage reads the result back from it because
                // currentIndex already points there. With NONE the finish link is only visible on
                // the last page, so the last branch closes the form.
                if (errorPageIndex >= 0)
                {
                    setPage(errorPageIndex);
                } else if (skipMode == SkipToFinishMode.TOLASTPAGE && currentIndex < pages.Length - 1)
                {
                    setPage(pages.Length - 1);
                } else if (skipMode == SkipToFinishMode.FINISHANDCLOSE || currentIndex == pages.Length - 1)
                {
                    DialogResult = DialogResult.OK;
                    Close();
                }
            }
            Cursor = Cursors.Default;
        }

        internal AWizardPage<ResultObject> LastPage
        {
            get { return pages[pages.Length - 1]; }
        }

        /// <summary>
        /// Drops pages whose MinimumSoftwareVersion is above the given version; with the default of
        /// -1, only pages at -1 or below stay. If none are left, pages stays null.
        /// </summary>
        public TELVOTROWizardForm(AWizardPage<ResultObject>[] pages, string name, ResultObject resultObject, SoftwareVersionType currentSoftwareVersion = (SoftwareVersionType)(-1)) : this(currentSoftwareVersion, name)
        {
            this.resultObject = resultObject;
            if (pages != null)
            {
                pages = pages.Where(x => currentSoftwareVersion >= x.MinimumSoftwareVersion ).ToArray();
                Initialize(pages);
                previousLink.Text = getBackText();
            }
        }

        /// <summary>
        /// Adds one hidden nav link per page, in page order, with the page index in Tag; setPage
        /// relies on that order. An unnamed third page gets the label "[3]".
        /// </summary>
        protected void Initialize(AWizardPage<ResultObject>[] pages)
        {
            if (pages != null && pages.Length > 0)
            {
                this.pages = pages;

                for (int i = 0; i < this.pages.Length; i++)
                {
                    AWizardPage<ResultObject> w = pages[i];
                    w.ParentWizard = this;
                    string name = w.getNavBarName();
                    name = (string.IsNullOrEmpty(name)) ? "[" + (i + 1) + "]" : name;
                    LinkLabelTemplate l = new LinkLabelTemplate(name);
                    l.Tag = i;
                    l.Visible = false;
                    l.Click += navLink_Click;
                    navBar.Controls.Add(l);
                }

                setPage(0);
            }
        }

        /// <summary>
        /// Jumps straight to the page without calling OnNextClick or OnBackClick on the current
        /// page.
        /// </summary>
        private void navLink_Click(object sender, EventArgs e)
        {
            moveToPage((int)((LinkLabelTemplate)sender).Tag);
        }

        private void moveToPage(int newIndex)
        {
            setPage(newIndex);
        }

        /// <summary>
        /// On the last page a successful OnNextClick closes the form with OK; otherwise it moves
        /// one page forward. setPage also calls this for skipped pages.
        /// </summary>
        internal void ClickNext(bool userClick)
        {
            if (currentIndex == pages.Length - 1)
            {
                if (this.SelectedPage.OnNextClick(true, userClick))
                {
                    DialogResult = DialogResult.OK;
                    Close();
                }
            } else
            {
                if (this.SelectedPage.OnNextClick(false, userClick))
                {
                    setPage(currentIndex + 1);
                }
            }
        }

        /// <summary>
        /// On the first page setPage(-1) is out of range and does nothing.
        /// </summary>
        public void PreviousClick(bool userClick)
        {
            if (SelectedPage != null && SelectedPage.OnBackClick())
            {
                setPage(currentIndex - 1);
            }
        }

        private void PreviousLink_Click(object sender, EventArgs e)
        {
            PreviousClick(true);
        }

        private void ForwardLink_Click(object sender, EventArgs e)
        {
            ClickNext(true);
        }

        /// <summary>
        /// Disposes every page, so the wizard cannot navigate afterwards.
        /// </summary>
        public void CleanupForDisposal()
        {
            foreach(AWizardPage<ResultObject> aWizardPage in pages)
            {
                aWizardPage.CleanupForDisposal();
                aWizardPage.Dispose();
            }
        }

        /// <summary>
        /// The finish link is not affected.
        /// </summary>
        public void EnableButtons(bool enable)
        {
            previousLink.Enabled = enable;
            forwardLink.Enabled = enable;
        }

        /// <summary>
        /// Indices outside the page array are ignored.
        /// </summary>
        private void setPage(int index)
        {
            Cursor = Cursors.AppStarting;

            if (index >= 0 && index < pages.Length)
            {
                if (currentIndex >= 0)
                {
                    // Must come before currentIndex changes, since SelectedPage reads through it.
                    resultObject = SelectedPage.GetResultContainer();

                    // The nav bar is updated only when leaving a page: links before the target are
                    // enabled, the target's link is shown but disabled, and later links are
                    // hidden.
                    if (enableNavBar())
                    {
                        for (int i = 0; i < index; i++)
                        {
                            LinkLabelTemplate l = (LinkLabelTemplate)navBar.Controls[i];
                            l.Visible = true;
                            l.Enabled = true;
                        }

                        LinkLabelTemplate llt = (LinkLabelTemplate)navBar.Controls[index];
                        llt.Visible = true;
                        llt.Enabled = false;

                        for (int i = index + 1; i < navBar.Controls.Count; i++)
                        {
                            LinkLabelTemplate l = (LinkLabelTemplate)navBar.Controls[i];
                            l.Visible = false;
                            l.Enabled = false;
                        }
                    }
                }

                NavigationType navType = (index == currentIndex + 1) ? NavigationType.FROM_NEXT_CLICK : NavigationType.FROM_PREVIOUS_CLICK;

                currentIndex = index;
                SelectedPage.SetResultContainer(this.resultObject, navType);
                // A skipped page is passed through at once. Going from page 1 to a skipped page 2
                // runs page 2's OnNextClick and then setPage(3); going back runs OnBackClick and
                // setPage(1).
                if (SelectedPage.skipThisPage(navType))
                {
                    if (navType == NavigationType.FROM_NEXT_CLICK)
                    {
                        ClickNext(true);
                        Cursor = Cursors.Default;
                        return;
                    } else if (navType == NavigationType.FROM_PREVIOUS_CLICK)
                    {
                        PreviousClick(true);
                        Cursor = Cursors.Default;
                        return;
                    }
                }

                // Only the selected page is hosted, and the title panel is hidden when the title
                // is empty.
                mainContentPanel.Controls.Clear();
                mainContentPanel.Controls.Add(SelectedPage);
                string titel = SelectedPage.getTitelText();
                titelPanel.Visible = (!string.IsNullOrEmpty(titel));
                titelLabel.Text = titel;
                SelectedPage.GotSelected();
                previousLink.Visible = currentIndex > 0;
                bool endReached = index == pages.Length - 1;
                forwardLink.Visible = (!endReached);
                // On a middle page with TOLASTPAGE the finish link reads "Skip to Last"; on the
                // last page, or with FINISHANDCLOSE, it reads "Finish".
                finishLink.Visible = endReached || SelectedPage.getSkipToFinishMode() != SkipToFinishMode.NONE;
                finishLink.Text = (endReached || SelectedPage.getSkipToFinishMode() == SkipToFinishMode.FINISHANDCLOSE) ? getFinishText() : getSkipToLastText();
            }
            Cursor = Cursors.Default;
        }

        protected virtual string getFinishText()
        {
            return "Finish";
        }

        protected virtual string getSkipToLastText()
        {
            return "Skip to Last";
        }

        protected virtual string getNextText()
        {
            return "Next";
        }

        protected virtual string getBackText()
        {
            return "Previous";
        }

        /// <summary>
        /// false keeps the nav bar hidden and its links unchanged.
        /// </summary>
        protected virtual bool enableNavBar()
        {
            return false;
        }

        /// <summary>
        /// Throws while currentIndex is -1 or pages is null.
        /// </summary>
        public AWizardPage<ResultObject> SelectedPage
        {
            get { return pages[currentIndex]; }
        }
    }
}

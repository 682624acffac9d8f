/*
 * Hosts a set of BGSMenuPanel pages under a horizontal strip of square MouseHoverButtons and shows
 * one page at a time. AddMenuPanel puts every panel into the view area and allPerspectives, but
 * gives a button only to panels visible in the chosen SoftwareVersion; each button's Index is its
 * position in buttonsPanel.Controls. Clicks, the SelectedIndex setter and Ctrl+F-key presses all
 * go through selected_Panel_Changing. That method raises SelectedPageChanging, asks the current
 * page LoosingFocus, then recolors the buttons, calls setMainPanel and raises SelectedPageChanged.
 * loadPanels is meant to be called once all panels are added.
 */
using System;
using System.Drawing;
using Telerik.WinControls;
using Telerik.WinControls.UI;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using EnvironmentVariables;

namespace GuiTemplates.BGSGUIDesign
{
    public class BGSMainGuiPanel : RadPanel
    {        
        /// <summary>
        /// Uses UNKNOWN as the version, so only panels whose VisibleInVersion accepts UNKNOWN get
        /// buttons.
        /// </summary>
        public BGSMainGuiPanel() : this(SoftwareVersionType.UNKNOWN) { }

        #region Variables
        private RadPanel buttonsPanel = new RadPanel();
        private RadPanel viewPanel = new RadPanel();

        public event SelectedPageChangedEventHandler SelectedPageChanged;
        public event SelectedPageChangedEventHandler SelectedPageChanging;

        private MouseHoverButton selected;
        private UIHandleChecker uiHandleControl;

        private readonly SoftwareVersionType SoftwareVersion = SoftwareVersionType.UNKNOWN;
        private static Color BUTTONBACKGROUND = Color.White;

        /// <summary>
        /// Width and height of every button; the strip height and each button's x offset are
        /// derived from it.
        /// </summary>
        private int buttonSize = 74;

        /// <summary>
        /// Every added panel, including ones without a button; used to sync experiment tab indexes
        /// across perspectives.
        /// </summary>
        private List<BGSMenuPanel> allPerspectives = new List<BGSMenuPanel>();
        #endregion

        public BGSMainGuiPanel(SoftwareVersionType softwareVersion, int buttonSize=74)
        {
            SoftwareVersion = softwareVersion;
            this.buttonSize = buttonSize;
            buttonsPanel.Height = buttonSize;
            PanelElement.PanelBorder.Width = 0;
            buttonsPanel.PanelElement.PanelBorder.Width = 0;
            viewPanel.PanelElement.PanelBorder.Width = 0;

            buttonsPanel.Dock = DockStyle.Top;
            viewPanel.Dock = DockStyle.Fill;

            viewPanel.BackColor = TemplateColors.SELECTIONCOLOR;
            buttonsPanel.BackColor = BUTTONBACKGROUND;
            Dock = DockStyle.Fill;
            // viewPanel is added before buttonsPanel so the Top-docked strip is laid out first and
            // the Fill panel takes only the space below it.
            Controls.Add(viewPanel);
            Controls.Add(buttonsPanel);

            // Subscribed here so the tab-index sync runs before handlers that callers add later.
            SelectedPageChanged += new SelectedPageChangedEventHandler(BGSMainGuiPanel_SelectedPageChanged);

            // For other versions uiHandleControl stays null.
            if (softwareVersion == SoftwareVersionType.HTRMS)
            {
                uiHandleControl = new UIHandleChecker(this);
            }
        }

        /// <summary>
        /// Matches key names such as F5 or F12 in the text of the key code.
        /// </summary>
        private static Regex FKeyRegex = new Regex(@"F\d{1,2}", RegexOptions.Compiled);

        /// <summary>
        /// Copies the experiment tab index of the page being left to every other perspective
        /// implementing BGSPerspectiveWithExperimentTabs, so switching perspectives keeps the same
        /// experiment tab. Nothing happens on the first selection, since lastPage is null then.
        /// </summary>
        private void BGSMainGuiPanel_SelectedPageChanged(object sender, SelectedPageChangedEventArgs e)
        {
            if (e.lastPage is BGSPerspectiveWithExperimentTabs)
            {
                int lastindex = ((BGSPerspectiveWithExperimentTabs)e.lastPage).getSelectedExperimentPageIndex();
                foreach (BGSMenuPanel p in allPerspectives)
                {
                    if (p != e.lastPage && p is BGSPerspectiveWithExperimentTabs)
                        ((BGSPerspectiveWithExperimentTabs)p).setSelectedExperimentPageIndex(lastindex);
                }
            }
        }

        /// <summary>
        /// Adds a BGSMenuPanel to the GUI. First button is selected automatically
        /// </summary>
        public bool AddMenuPanel(BGSMenuPanel panel, string txt, Image defaultImg, Image hoverImg)
        {
            panel.Tag = txt;
            viewPanel.Controls.Add(panel);

            allPerspectives.Add(panel);
            if (panel.VisibleInVersion(SoftwareVersion))
            {
                // Index is the button count before this one is added, so it equals the button's
                // position in buttonsPanel.Controls, which SelectedIndex relies on.
                MouseHoverButton btn = new MouseHoverButton(txt, defaultImg, hoverImg, buttonsPanel.Controls.Count);
                btn.ConnectedPanel = panel;
                btn.Click += new System.EventHandler(selected_Panel_Changing);
                btn.Size = new System.Drawing.Size(buttonSize, buttonSize);
                // Buttons line up left to right: with buttonSize 74 the third button sits at x = 2
                // * 74 = 148.
                btn.Location = new System.Drawing.Point(buttonsPanel.Controls.Count * buttonSize, 0);
                btn.setButtonColor(BUTTONBACKGROUND);
                panel.Visible = false;

                buttonsPanel.Controls.Add(btn);
                // The first shown button is selected through the normal path, so a
                // SelectedPageChanging handler can cancel it; a later add then retries index 0.
                if (SelectedIndex == -1)
                    SelectedIndex = 0;
                return true;
            }
            // The panel stays in viewPanel and allPerspectives but has no button and can't be
            // selected.
            return false;
        }

        /// <summary>
        /// When all panels added, this should be called
        /// </summary>
        public void loadPanels()
        {
            // Only panels that have a button get LoadElementTree, sized to the current view area.
            foreach (System.Windows.Forms.Control c in buttonsPanel.Controls)
            {
                if (c is MouseHoverButton)
                    ((RadControl)(((MouseHoverButton)c).ConnectedPanel)).LoadElementTree(viewPanel.Size);
            }
        }

        /// <summary>
        /// Gets or changes the index of the current BGSMenuPanel on screen
        /// </summary>
        public int SelectedIndex
        {
            get
            {
                if (selected != null)
                    return selected.Index;
                return -1;
            }
            set
            {
                // Out-of-range values, such as those from Ctrl+F9 with five buttons, are ignored.
                if (value < buttonsPanel.Controls.Count && value >= 0)
                    selected_Panel_Changing(buttonsPanel.Controls[value], null);
            }
        }

        /// <summary>
        /// Should be called on keyDown of the main form. This let GUI to respond to key inputs like F1 etc.
        /// </summary>
        public void MainFormKeyDown(System.Windows.Forms.KeyEventArgs e)
        {
            
            // Ctrl+F3 parses 3 from "F3" and selects index 2. Because this branch is checked
            // first, Ctrl+F1 selects the first page and only F1 without Ctrl calls help.
            if(FKeyRegex.Match(e.KeyCode.ToString()).Success && e.Control)
            {
                int i = Int32.Parse(e.KeyCode.ToString().Substring(1));
                SelectedIndex = i - 1;
            }
            else if (e.KeyCode == Keys.F1)
            {
                EnvironmentVariables.Util.CallHelp();
            }
        }

        /// <summary>
        /// Gives the BGSMenuPanel currently on screen
        /// </summary>
        public BGSMenuPanel SelectedItem
        {
            get
            {
                if (selected != null)
                    return selected.ConnectedPanel;
                return null;
            }
        }

        /// <summary>
        /// When a button is clicked: should change the GUI to reflect the related panel
        /// </summary>
        /// <param name="sender">button clicked</param>
        private void selected_Panel_Changing(object sender, System.EventArgs e)
        {
            MouseHoverButton newSelection = (MouseHoverButton)sender;
            // Clicking the already selected button does nothing.
            if (newSelection != selected)
            {
                bool changeOkay = true;

                if (SelectedPageChanging != null)
                {
                    // lastPage is null on the first selection.
                    SelectedPageChangedEventArgs arg = new SelectedPageChangedEventArgs(selected != null ? selected.ConnectedPanel : null, newSelection.ConnectedPanel);
                    SelectedPageChanging(this, arg);
                    changeOkay = !arg.Cancel;
                }

                if (changeOkay && selected != null)
                {
                    this.Cursor = Cursors.AppStarting;
                    try
                    {
                        // The current page can veto leaving by returning false; if LoosingFocus
                        // throws, the exception is swallowed and changeOkay stays true.
                        changeOkay = selected.ConnectedPanel.LoosingFocus();
                    }
                    catch { }
                    this.Cursor = Cursors.Default;
                }
                

                if (changeOkay)
                {
                    if (selected != null)
                        selected.setButtonColor(BUTTONBACKGROUND);
                    newSelection.setButtonColor(TemplateColors.SELECTIONCOLOR);

                    setMainPanel(newSelection.ConnectedPanel);

                    // Raised before selected is updated, so lastPage still refers to the page
                    // being left.
                    if (SelectedPageChanged != null)
                        SelectedPageChanged(this, new SelectedPageChangedEventArgs(selected != null ? selected.ConnectedPanel : null, newSelection.ConnectedPanel));

                    selected = newSelection;
                }
            }
        }

        public void setMainPanel(BGSMenuPanel p)
        {
            // viewPanel is hidden and its layout suspended while every page is undocked and
            // hidden; then only the new page is docked to fill and shown. A null p leaves the view
            // empty. Exceptions from SetFocus are swallowed.
            this.Cursor = Cursors.WaitCursor;
            viewPanel.Visible =false;
            viewPanel.SuspendLayout();
            foreach (Control c in viewPanel.Controls)
            {
                if (c is BGSMenuPanel)
                {
                    c.Visible = false;
                    c.Dock = DockStyle.None;
                }
            }


            if (p != null)
            {
                p.Dock = DockStyle.Fill;
                p.Visible = true;
                this.Cursor = Cursors.AppStarting;
                try
                {
                    p.SetFocus();
                }
                catch { }
                this.Cursor = Cursors.Default;
            }
            viewPanel.ResumeLayout();
            viewPanel.Visible = true;
            this.Cursor = Cursors.Default;

        }

    }
}

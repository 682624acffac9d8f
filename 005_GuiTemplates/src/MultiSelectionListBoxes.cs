/*
 * Keeps a set of strings split across two multi-select list boxes: an options box on the left and
 * a selections box on the right. The user shifts highlighted entries between them by double-click
 * or with the arrow link labels. Every transfer, whether from the UI or from setSelectedOptions
 * and addSelectedOption, runs through moveSelectedItemsFromTo, which then raises
 * OnSelectionChanged with the full contents of both boxes. setOptions resets both boxes and keeps
 * the full option set, which applyFilter later walks to hide blacklisted strings and bring back
 * unblocked ones. The remaining public methods resize, re-lay out or anchor the child controls.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Telerik.WinControls.Enumerations;
using Telerik.WinControls.UI;

namespace GuiTemplates
{
    /// <summary>
    /// Widget containing two listboxes and buttons to move items between lists.
    /// </summary>
    public class MultiSelectionListBoxes : BorderlessPanel
    {
        private const string DEFAULT_LABEL_LEFT = "Options:";
        private const string DEFAULT_LABEL_RIGHT = "Selections:";

        /// <summary>
        /// Full option set from the last non-null setOptions call, which applyFilter walks to
        /// decide what to restore or hide. The caller's collection is kept by reference and
        /// enumerated again on each applyFilter call.
        /// </summary>
        private IEnumerable<string> options = new List<string>();
        /// <summary>
        /// Copy of the strings passed to the last applyFilter call; empty until then.
        /// </summary>
        private List<string> blackListFilter = new List<string>();
        /// <summary>
        /// Only the selections box is sortable this way; the options box keeps the SortStyle.None
        /// set in InitializeComponent.
        /// </summary>
        public SortStyle SelectionSortStyle { get { return lbSelections.SortStyle; } set { lbSelections.SortStyle = value; } }

        /// <summary>
        /// Handlers get the texts of the selections box and of the options box as they stand after
        /// a transfer.
        /// </summary>
        public delegate void OnSelectionChangedEventHandler(object sender, ICollection<string> selectedValues, ICollection<string> unselectedValues);
        public event OnSelectionChangedEventHandler OnSelectionChanged;

        public MultiSelectionListBoxes(string labelLeftText = DEFAULT_LABEL_LEFT, string labelRightText = DEFAULT_LABEL_RIGHT)
        {
            // The controls must exist before initEventHandlers subscribes to their events, so this
            // call comes first.
            InitializeComponent();
            initEventHandlers();

            // The default parameters only cover omitted arguments; these checks also turn an
            // explicit null into the default labels.
            if (labelLeftText == null)
                labelLeftText = DEFAULT_LABEL_LEFT;
            if (labelRightText == null)
                labelRightText = DEFAULT_LABEL_RIGHT;

            this.labelOptions.Text = labelLeftText;
            this.labelSelections.Text = labelRightText;
        }

        public MultiSelectionListBoxes(List<string> displayOptions, string labelLeftText = DEFAULT_LABEL_LEFT, string labelRightText = DEFAULT_LABEL_RIGHT)
            : this(labelLeftText, labelRightText)
        {
            // With a null list the widget stays empty.
            setOptions(displayOptions);
        }

        /// <summary>
        /// Sets the options from the given list of strings
        /// </summary>
        /// <param name="displayOptions">List to set</param>
        public void setOptions(IEnumerable<string> displayOptions)
        {
            // Only a non-null list replaces the options; with null the current items and options
            // stay.
            if (displayOptions != null)
            {
                lbOptions.Items.Clear();
                lbSelections.Items.Clear();

                this.options = displayOptions;
                // Items are added in the given order; the selections box starts empty.
                lbOptions.Items.AddRange(this.options);
            }
        }

        /// <summary>
        /// Moves matches to the filter from unselected options.
        /// WARNING: Don't do very often, can be slow!
        /// </summary>
        /// <param name="blackListFilter"></param>
        public void applyFilter(ICollection<string> blackListFilter)
        {
            // The filter is copied, so later changes to the caller's collection do not alter the
            // stored one; null means nothing is blocked.
            if (blackListFilter == null)
                this.blackListFilter = new List<string>();
            else
                this.blackListFilter = new List<string>(blackListFilter);

            // Example: options A, B, C with B in the selections box and filter {B} removes B from
            // the selections box. A later call with an empty filter finds B in neither box and
            // adds it back at the end of the options box, not in the selections box.
            foreach (string o in options)
            {
                bool presentInOptions = lbOptions.Items.Contains(o);
                bool presentInSelections = lbSelections.Items.Contains(o);
                // Strings that are in neither box and not blocked are re-added; strings already
                // shown and not blocked stay where they are.
                if (!this.blackListFilter.Contains(o) && !presentInOptions && !presentInSelections)
                {
                    lbOptions.Items.Add(o);
                }
                else if (this.blackListFilter.Contains(o))
                {
                    // A blocked string is removed from whichever box holds it, at the index
                    // FindStringExact returns for its text.
                    if (presentInOptions)
                        lbOptions.Items.RemoveAt(lbOptions.FindStringExact(o));
                    if (presentInSelections)
                        lbSelections.Items.RemoveAt(lbSelections.FindStringExact(o));
                }
                
                
            }
        }

        ~MultiSelectionListBoxes()
        {
            // Detaches the four handlers attached by initEventHandlers.
            this.lbOptions.MouseDoubleClick -= new MouseEventHandler(lbOptions_MouseDoubleClick);
            this.lbSelections.MouseDoubleClick -= new MouseEventHandler(lbSelections_MouseDoubleClick);
            this.buttonSelect.Click -= new EventHandler(buttonSelect_Clicked);
            this.buttonUnselect.Click -= new EventHandler(buttonUnselect_Clicked);
        }

        private void initEventHandlers()
        {
            this.lbOptions.MouseDoubleClick += new MouseEventHandler(lbOptions_MouseDoubleClick);
            this.lbSelections.MouseDoubleClick += new MouseEventHandler(lbSelections_MouseDoubleClick);
            this.buttonSelect.Click += new EventHandler(buttonSelect_Clicked);
            this.buttonUnselect.Click += new EventHandler(buttonUnselect_Clicked);
        }

        private void lbSelections_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Each handler checks that the event comes from its own control before moving. With
            // MultiExtended selection the whole highlighted set moves, not only the clicked entry.
            if (sender.Equals(lbSelections))
            {
                moveSelectedItemsFromTo(lbSelections, lbOptions);
            }
        }

        private void lbOptions_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (sender.Equals(lbOptions))
            {
                moveSelectedItemsFromTo(lbOptions, lbSelections);
            }
        }

        private void buttonSelect_Clicked(object sender, EventArgs e)
        {
            if (sender.Equals(this.buttonSelect))
            {
                moveSelectedItemsFromTo(lbOptions, lbSelections);
            }
        }

        private void buttonUnselect_Clicked(object sender, EventArgs e)
        {
            if (sender.Equals(this.buttonUnselect))
            {
                moveSelectedItemsFromTo(lbSelections, lbOptions);
            }
        }


        /// <summary>
        /// Sets the selected options from the given list
        /// </summary>
        /// <param name="list">List to set</param>
        public void setSelectedOptions(List<string> list)
        {
            // Everything in the selections box is first sent back, so the result is built from
            // scratch rather than added to the current selections. A null or empty list therefore
            // just clears the selections. This can raise OnSelectionChanged twice, once for the
            // reset and once for the new selection.
            this.lbSelections.SelectAll();
            moveSelectedItemsFromTo(lbSelections, lbOptions);
            if (list != null && list.Count > 0)
            {
                foreach(string s in list)
                {
                    // Strings with no exact match in the options box are skipped without error.
                    RadListDataItem rldi = this.lbOptions.FindItemExact(s, true);
                    if (rldi != null)
                    {
                        rldi.Selected = true;
                    }
                }
                moveSelectedItemsFromTo(lbOptions, lbSelections);
            }
        }


        public void addSelectedOption(string option)
        {
            // The options box's selection is reset before the lookup, so the following move is
            // meant to carry only the requested option. If no item matches, nothing new is
            // selected and the move acts on whatever is still selected.
            this.lbOptions.SelectedItem = null;
            RadListDataItem rldi = this.lbOptions.FindItemExact(option, true);
            if (rldi != null)
            {
                rldi.Selected = true;
            }
            moveSelectedItemsFromTo(lbOptions, lbSelections);
        }



        /// <summary>
        /// returns a list containing the contents of the selections list box
        /// </summary>
        /// <returns>List of strings</returns>
        public List<string> getSelectedOptions()
        {
            // Returns a new list on each call, in the order of the Items collection, and an empty
            // list rather than null when the box has no items.
            List<string> selected = new List<string>();

            if (lbSelections.Items.Count > 0)
            {
                foreach (RadListDataItem rldi in this.lbSelections.Items)
                {
                    selected.Add(rldi.Text);
                }
            }

            return selected;
        }


        /// <summary>
        /// returns a list containing the contents of the options list box
        /// </summary>
        /// <returns>List of strings</returns>
        public List<string> getUnSelectedOptions()
        {
            // Same as getSelectedOptions, for the options box.
            List<string> unselected = new List<string>();

            if (lbOptions.Items.Count > 0)
            {
                foreach (RadListDataItem rldi in this.lbOptions.Items)
                {
                    unselected.Add(rldi.Text);
                }
            }
            return unselected;
        }


        private void moveSelectedItemsFromTo(RadListControl from, RadListControl to)
        {
            // Returns without raising OnSelectionChanged when the source box is empty or has
            // nothing selected, so handlers only see real transfers.
            if (from.Items.Count == 0)
                return;

            if (from.SelectedItems == null || from.SelectedItems.Count == 0)
                return;

            // The selected items are copied into a separate list first, so AddRange gets a fixed
            // snapshot rather than the live SelectedItems collection of the source box.
            List<RadListDataItem> selection = new List<RadListDataItem>();

            foreach (RadListDataItem rldi in from.SelectedItems)
            {
                selection.Add(rldi);
            }

            // The same item objects are added to the target box; no new items are created from
            // their text.
            to.Items.AddRange(selection);

			if (OnSelectionChanged != null && selection.Count > 0)
			{
				// Both lists are rebuilt from the boxes after the add, so handlers see the state
				// after the transfer.
				OnSelectionChanged(this, this.getSelectedOptions(), this.getUnSelectedOptions());
			}
        }

        #region Component Designer generated code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is disposed here; the child controls are released by
            // base.Dispose as members of Controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private System.ComponentModel.IContainer components = null;
        private Telerik.WinControls.UI.RadListControl lbOptions;
        private GuiTemplates.LinkLabelTemplate buttonUnselect;
        private GuiTemplates.LinkLabelTemplate buttonSelect;
        private Telerik.WinControls.UI.RadListControl lbSelections;
        private Telerik.WinControls.UI.RadLabel labelOptions;
        private Telerik.WinControls.UI.RadLabel labelSelections;

        /// <summary>
        /// Sets up the default geometry: two 120 by 110 boxes at x 0 and x 150 under their labels,
        /// the select arrow near the top of the gap between them and the unselect arrow near its
        /// bottom, all in a 270 by 130 panel. The resize methods below work from these offsets.
        /// </summary>
        private void InitializeComponent()
        {
            this.lbOptions = new Telerik.WinControls.UI.RadListControl();
            this.buttonUnselect = new GuiTemplates.LinkLabelTemplate();
            this.buttonSelect = new GuiTemplates.LinkLabelTemplate();
            this.lbSelections = new Telerik.WinControls.UI.RadListControl();
            this.labelOptions = new Telerik.WinControls.UI.RadLabel();
            this.labelSelections = new Telerik.WinControls.UI.RadLabel();
            ((System.ComponentModel.ISupportInitialize)(this.lbOptions)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lbSelections)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.labelOptions)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.labelSelections)).BeginInit();
            this.SuspendLayout();
            // 
            // lbOptions
            // 
            this.lbOptions.Location = new System.Drawing.Point(0, 20);
            this.lbOptions.Size = new System.Drawing.Size(120, 110);
            this.lbOptions.TabIndex = 0;
            this.lbOptions.SelectionMode = SelectionMode.MultiExtended;
            this.lbOptions.SortStyle = SortStyle.None;
            // 
            // lbSelections
            // 
            this.lbSelections.Location = new System.Drawing.Point(150, 20);
            this.lbSelections.Size = new System.Drawing.Size(120, 110);
            this.lbSelections.TabIndex = 2;
            this.lbSelections.SelectionMode = SelectionMode.MultiExtended;
            this.lbSelections.SortStyle = SortStyle.None;
            // 
            // buttonUnselect
            // 
            this.buttonUnselect.Location = new System.Drawing.Point(135, 112);
            this.buttonUnselect.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.buttonUnselect.DisabledLinkColor = Color.LightGray;
            this.buttonUnselect.TabIndex = 3;
            this.buttonUnselect.TabStop = true;
            this.buttonUnselect.Text = "←";
            this.buttonUnselect.UseCompatibleTextRendering = true;
            this.buttonUnselect.Size = new System.Drawing.Size(30, 30);
            // 
            // buttonSelect
            // 
            this.buttonSelect.Location = new System.Drawing.Point(125, 25);
            this.buttonSelect.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.buttonSelect.DisabledLinkColor = Color.Gray;
            this.buttonSelect.TabIndex = 1;
            this.buttonSelect.TabStop = true;
            this.buttonSelect.Text = "→";
            this.buttonSelect.UseCompatibleTextRendering = true;
            this.buttonSelect.Size = new System.Drawing.Size(30, 30);
            // 
            // lbOptions label
            // 
            this.labelOptions.Location = new System.Drawing.Point(0, 0);
            this.labelOptions.Size = new System.Drawing.Size(48, 18);
            this.labelOptions.Text = DEFAULT_LABEL_LEFT;
            // 
            // lbSelections label
            // 
            this.labelSelections.Location = new System.Drawing.Point(150, 0);
            this.labelSelections.Size = new System.Drawing.Size(59, 18);
            this.labelSelections.Text = DEFAULT_LABEL_RIGHT;
            //
            // Controls
            //
            this.Controls.Add(this.lbSelections);
            this.Controls.Add(this.labelSelections);
            this.Controls.Add(this.labelOptions);
            this.Controls.Add(this.buttonUnselect);
            this.Controls.Add(this.buttonSelect);
            this.Controls.Add(this.lbOptions);
            this.Size    = new System.Drawing.Size(270, 130);
            ((System.ComponentModel.ISupportInitialize)(this.lbOptions)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lbSelections)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.labelOptions)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.labelSelections)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        public void setListBoxHeight(int newHeight)
        {
            // The panel and both boxes grow by the difference between the requested height and the
            // current height of the options box. Example: going from the default 110 to 160 gives
            // a delta of 50, so the panel becomes 180 high and the unselect arrow moves from y 112
            // to 162 to stay near the bottom, while the select arrow stays at the top. A smaller
            // height gives a negative delta and shrinks everything.
            int currentHeight = this.lbOptions.Height;
            int heightDelta = newHeight - currentHeight;
            this.Height += heightDelta;
            this.buttonUnselect.Location = new Point(this.buttonUnselect.Location.X, this.buttonUnselect.Location.Y + heightDelta);
            this.lbOptions.Size = new Size(this.lbOptions.Width, this.lbOptions.Height + heightDelta);
            this.lbSelections.Size = new Size(this.lbSelections.Width, this.lbSelections.Height + heightDelta);

        }

        public void setListBoxWidth(int newWidth)
        {
            // Both boxes take the new width, and everything to the right of the left box is placed
            // from its x: the right box and its label at x plus width plus 30, the select arrow at
            // plus 5 and the unselect arrow at plus 15. With the default 120 this gives
            // InitializeComponent's 150, 125 and 135. Example: 200 puts the right box at 230 and
            // widens the panel by 2 times 80, from 270 to 430, which is the right box's new right
            // edge.
            int currentWidth = this.lbOptions.Width;
            int widthDelta = newWidth - currentWidth;
            Point leftBoxLocation = this.lbOptions.Location;
            this.lbSelections.Width = newWidth;
            this.lbOptions.Width = newWidth;
            this.lbOptions.Location = leftBoxLocation;
            this.lbSelections.Location = new Point(leftBoxLocation.X + newWidth + 30, this.lbOptions.Location.Y);
            this.labelOptions.Location = new Point(0, 0);
            this.labelSelections.Location = new Point(leftBoxLocation.X + newWidth + 30, this.labelSelections.Location.Y);
            this.buttonSelect.Location = new Point(leftBoxLocation.X + newWidth + 5, this.buttonSelect.Location.Y);
            this.buttonUnselect.Location = new Point(leftBoxLocation.X + newWidth + 15, this.buttonUnselect.Location.Y);
            this.Width += 2*widthDelta;
        }

        /// <summary>
        /// Makes the boxes stretch with the panel and moves the arrows and the right label with it.
        /// setListBoxHeight and setListBoxWidth resize both the panel and the children, so while
        /// these anchors are active a panel size change also stretches the anchored children and
        /// the two changes add up. dropAnchors clears the anchors again.
        /// </summary>
        public void setAnchors()
        {
            this.lbOptions.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.buttonUnselect.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.buttonSelect.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.lbSelections.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.labelSelections.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        }
        public void dropAnchors()
        {
            this.lbOptions.Anchor = AnchorStyles.None;
            this.lbSelections.Anchor = AnchorStyles.None;
            this.buttonUnselect.Anchor = AnchorStyles.None;
            this.buttonSelect.Anchor = AnchorStyles.None;
            this.labelSelections.Anchor = AnchorStyles.None;
        }
        #endregion
    }
}

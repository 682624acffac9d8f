/*
 * Shows a two-column property editor inside a scrollable vertical split, with names on the left
 * and value controls on the right. setPropertiesCollection stores the collection and clears the
 * old rows. build or triggerRefresh then calls rebuild, which asks the collection for its property
 * items, sorts them by sorting key and passes each one to addProperty. addProperty raises
 * PropertyItemCreating so subscribers can hide, disable or relabel a row, adds one row of equal
 * height to each table, and recurses into a sub-collection when the item offers one. Items stay in
 * uiElementsThatNeedDisposal until ClearItems disposes them.
 */
using System;
using System.Windows.Forms;
using Telerik.WinControls.UI;
using System.Collections.Generic;

using EnvironmentVariables;
using GuiTemplates;
using System.Linq;
using PropertiesManagerNS.PropertyItems;

namespace PropertiesManagerNS.GUIElements
{
    /// <summary>
    /// Name cell of each row. OnPaint draws with the ForeColor that addProperty sets, which is gray
    /// for disabled rows.
    /// </summary>
    internal class CustomTextBox : RadLabel
    {
        public CustomTextBox() : base()
        {
            // UserPaint makes the control paint itself through the OnPaint override below.
            SetStyle(ControlStyles.UserPaint, true);
            Enabled = true;
            Dock = DockStyle.Fill;
        }

        /// <summary>
        /// base.OnPaint is not called, so only the Text string is drawn, at the top-left corner, in
        /// the current Font and ForeColor.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            using (System.Drawing.SolidBrush drawBrush = new System.Drawing.SolidBrush(this.ForeColor))
                e.Graphics.DrawString(Text, Font, drawBrush, 0, 0);
        }

    }

    //For Event
    public class PropertyCreatingEventArgs
    {
        /// <summary>
        /// Handlers of PropertyItemCreating read the item and its name and may change the public
        /// fields below before addProperty builds the row.
        /// </summary>
        public readonly AbstractPropertyItem PropertyItem;
        public readonly string PropertyName;

        /// <summary>
        /// When a disabled row's control is replaced by a gray label, this text is shown; if it is
        /// null or empty, the item's ToString() is used instead.
        /// </summary>
        public string NAString;

        /// <summary>
        /// PropertiesPanel itself never reads this field.
        /// </summary>
        public PropertyCollectionNode ParentNode;

        /// <summary>
        /// addProperty sets Enabled to the opposite of readonly mode before raising the event. A
        /// handler that sets Visible to false makes addProperty skip the item and any
        /// sub-collection it has.
        /// </summary>
        public bool Enabled = true, Visible = true;

        public PropertyCreatingEventArgs(AbstractPropertyItem propertyItem, string propertyName)
        {
            this.PropertyItem = propertyItem;
            this.PropertyName = propertyName;
        }
    }

    //PropertiesPanel
    public class PropertiesPanel : RadPanel
    {
        /// <summary>
        /// Raised once per item, sub-items included, every time the rows are built.
        /// </summary>
        public event EventHandler<PropertyCreatingEventArgs> PropertyItemCreating;

        /// <summary>
        /// Static, so one ToolTip serves every PropertiesPanel. ClearItems calls RemoveAll on it,
        /// which drops the tooltips of all panels at once.
        /// </summary>
        private static ToolTip tip = new TooltipTemplate(null);

        /// <summary>
        /// Passed to each item's visible and enabled checks in addProperty.
        /// </summary>
        private SoftwareVersionType softwareVersion = SoftwareVersionType.NEWEST_STATE;
        private RadScrollablePanel scrollPanel = new RadScrollablePanel();
        private SplitContainerTemplate splitContainer = new SplitContainerTemplate(System.Windows.Forms.Orientation.Vertical, 3, System.Drawing.Color.White);
        /// <summary>
        /// left holds the name cells and right holds the value controls; row n of each table
        /// belongs to the same item.
        /// </summary>
        private System.Windows.Forms.TableLayoutPanel left = new System.Windows.Forms.TableLayoutPanel();
        private System.Windows.Forms.TableLayoutPanel right = new System.Windows.Forms.TableLayoutPanel();

        /// <summary>
        /// Holds every item built by rebuild or expanded from a sub-collection. They are disposed
        /// only by ClearItems(false).
        /// </summary>
        private List<AbstractPropertyItem> uiElementsThatNeedDisposal = new List<AbstractPropertyItem>();

        private PropertiesCollection properties;

        /// <summary>
        /// Set by setPropertiesCollection; when true, every row starts out disabled.
        /// </summary>
        private bool readonlyMode;

        public PropertiesPanel(SoftwareVersionType softwareVersion)
        {
            this.softwareVersion = softwareVersion;
            Dock = DockStyle.Fill;

            this.Padding = new Padding(1);
            this.PanelElement.PanelBorder.Width = 0;

            this.BackColor = System.Drawing.Color.White;

            right.Padding = new Padding(0, 3, 0, 0);
            left.Padding = new Padding(14, 3, 0, 0);

            SplitPanel sp1 = new SplitPanel();
            SplitPanel sp2 = new SplitPanel();

			left.Dock = DockStyle.Fill;
			right.Dock = DockStyle.Fill;

            RadPanel p1 = new RadPanel();
            p1.Dock = DockStyle.Fill;
            p1.PanelElement.PanelBorder.BoxStyle = Telerik.WinControls.BorderBoxStyle.FourBorders;
			p1.Padding = new Padding(1);
			p1.PanelElement.PanelBorder.TopWidth = 0;
			p1.PanelElement.PanelBorder.BottomWidth = 0;
			p1.PanelElement.PanelBorder.LeftWidth = 0;
			// Only the right border is drawn, which gives a one-pixel line between the name column
			// and the value column.
			p1.PanelElement.PanelBorder.RightWidth = 1;
            p1.PanelElement.PanelBorder.RightColor = TemplateColors.BORDER_LIGHT;
            p1.Controls.Add(left);

            splitContainer.Orientation = System.Windows.Forms.Orientation.Vertical;
            sp1.Controls.Add(p1);
            sp2.Controls.Add(right);
            splitContainer.SplitPanels.Add(sp1);
            splitContainer.SplitPanels.Add(sp2);
            splitContainer.Dock = DockStyle.Fill;

            scrollPanel.AutoScroll = true;
            scrollPanel.Dock = DockStyle.Fill;
            scrollPanel.PanelElement.Border.Width = 0;

            scrollPanel.Controls.Add(splitContainer);
            this.Controls.Add(scrollPanel);

            // The name column is fixed at 240 pixels wide; the value column takes the remaining
            // width.
            sp1.SizeInfo.SizeMode = Telerik.WinControls.UI.Docking.SplitPanelSizeMode.Absolute;
            sp1.SizeInfo.AbsoluteSize = new System.Drawing.Size(240, 60);
            sp1.AutoScroll = true;
            sp2.AutoScroll = true;
        }

        /// <summary>
        /// Must be called before build, because rebuild reads properties without a null check.
        /// ClearItems(false) disposes the items of the previous collection.
        /// </summary>
        public void setPropertiesCollection(PropertiesCollection properties, bool readonlyMode)
        {
            this.readonlyMode = readonlyMode;
            this.ClearItems(false);
            this.properties = properties;
        }
        /// <summary>
        /// build disposes the old items. triggerRefresh keeps them undisposed; see ClearItems.
        /// </summary>
        public void build() { rebuild(false); }
        public void triggerRefresh() { rebuild(true); }
        private void rebuild(bool fromChangedProperty)
        {
            // The scroll position is saved before the rows are removed so it can be restored after
            // rebuilding.
            int scrollTo = this.scrollPanel.VerticalScrollbar.Value;

            this.BeginInit();

            // With fromChangedProperty true, the previous items are not disposed. They stay in
            // uiElementsThatNeedDisposal next to the new ones added below until a later
            // ClearItems(false).
            ClearItems(fromChangedProperty);

            // Layout of both tables is suspended so that adding many rows does not trigger a
            // layout pass after each one.
            left.SuspendLayout();
            right.SuspendLayout();

            List<AbstractPropertyItem> items = properties.buildUIObjectList(true);
            items = items.OrderBy(x => x.getSortingKey()).ToList();
            foreach (AbstractPropertyItem api in items)
            {
                addProperty(api, 0);
            }
            // Only top-level items are registered here; sub-collection items are registered inside
            // addProperty.
            uiElementsThatNeedDisposal.AddRange(items);

            Label filler = new Label();
            filler.BackColor = System.Drawing.Color.Transparent;
            // ClearItems removed every control from scrollPanel, the split container included, so
            // the split container is put back here.
            scrollPanel.Controls.Add(splitContainer);

            left.ResumeLayout();
            right.ResumeLayout();

            this.EndInit();

            if (right.Controls.Count > 0)
            {
                // The filler starts at the Top of the last value control.
                filler.Top = right.Controls[right.Controls.Count - 1].Top;
            }

            scrollPanel.Controls.Add(filler);
            scrollPanel.PerformLayout();

            // The value is clamped to the new maximum because the rebuilt content may be shorter.
            // For example, a saved value of 500 with a new maximum of 300 gives 300.
            scrollPanel.VerticalScrollbar.Value = Math.Min(scrollTo, scrollPanel.VerticalScrollbar.Maximum);
            scrollPanel.PerformLayout();
        }

        /// <summary>
        /// Empties both columns and their row styles. Only the name cells in the left column are
        /// disposed here. Controls in the right column are just removed, and the property items
        /// that own them are disposed only when fromRebuild is false.
        /// </summary>
        public void ClearItems(bool fromRebuild)
        {
            scrollPanel.Controls.Clear();

            tip.RemoveAll();
            // ToList copies the controls first, because disposing a control removes it from its
            // parent's Controls while the loop is running.
            foreach (var item in left.Controls.Cast<Control>().ToList())
            {
                ((Control)item).Dispose();
            }
            left.Controls.Clear();
            right.Controls.Clear();

            left.RowStyles.Clear();
            right.RowStyles.Clear();

            if (!fromRebuild)
            {
                foreach (AbstractPropertyItem api in uiElementsThatNeedDisposal)
                {
                    api.Dispose();
                }
                uiElementsThatNeedDisposal.Clear();
            }
        }

        /// <summary>
        /// Declared with new, so it hides the inherited Dispose and runs only when called through a
        /// PropertiesPanel reference. It drops the subscribers, then disposes the items and name
        /// cells, then disposes the base panel.
        /// </summary>
        public new void Dispose()
        {
            PropertyItemCreating = null;
            ClearItems(false);
            base.Dispose();
        }

        private void OnPropertyItemCreating(PropertyCreatingEventArgs args)
        {
            if (PropertyItemCreating != null)
            {
                PropertyItemCreating(this, args);
            }
        }

        /// <summary>
        /// Builds one row for item and, recursively, rows for its sub-collection at level + 1.
        /// Returns true only when the item's own row was added; the sub-collection of a hidden item
        /// is never expanded.
        /// </summary>
        private bool addProperty(AbstractPropertyItem item, int level = 0)
        {
            bool addedThisProperty = false;

            string name = item.getName();

            PropertyCreatingEventArgs eventArgs = new PropertyCreatingEventArgs(item, name);
            // This is only a starting value; event handlers may still override it.
            eventArgs.Enabled = !readonlyMode;
            OnPropertyItemCreating(eventArgs);
            // Returns before any controls are created, so a hidden item gets no row and no view.
            if (!eventArgs.Visible) return false;

            CustomTextBox nameBox = new CustomTextBox();

            // The item receives this panel as its view before its control element is requested.
            item.setView(this);
            Control ctr = item.getControlElement();
            ctr.Margin = new Padding(1);

            // In a disabled row the item's control is swapped for a gray label showing NAString or
            // the item's text. RadListView controls are the exception: they stay in place and are
            // only disabled.
            if (!eventArgs.Enabled && !(ctr is RadListView))
            {
                ctr = new Label();
                ctr.ForeColor = System.Drawing.Color.Gray;
                ctr.Margin = new Padding(5);
                ctr.Text = string.IsNullOrEmpty(eventArgs.NAString) ? item.ToString() : eventArgs.NAString;
            }
            else if (!eventArgs.Enabled && ctr is RadListView)
            {
                ctr.Enabled = false;
            }

            if (!eventArgs.Enabled) nameBox.ForeColor = System.Drawing.Color.Gray;

            ctr.Dock = DockStyle.Top;

            string indentation = "";
            // Adds three spaces per nesting level, so level 2 prefixes the name with six spaces.
            for (int i = 0; i < level; i++) indentation += "   ";
            if (item.getDescription() != null)
            {
                tip.SetToolTip(nameBox, item.getDescription());
            }
            nameBox.Text = indentation + name;

            //Take care of the visibility and "enabled" state
            if (item.visible(softwareVersion))
            {
                // An item that is not enabled for the software version shows its ToString() in a
                // RadLabel. This replaces any control chosen above, including the gray label.
                if (!item.enabled(softwareVersion))
                {
                    ctr = new RadLabel();
					ctr.Margin = new Padding(5);
					ctr.Text = item.ToString();
                }
                // The control and the name cell are added in the same order to both tables, which
                // keeps the rows aligned by index.
                right.Controls.Add(ctr);
                left.Controls.Add(nameBox);

                addedThisProperty = true;

                // Both rows get the same absolute height, never less than 25. A control 60 high
                // gives rows of 60; one 20 high gives rows of 25.
                int h = Math.Max(25, ctr.Height);
				right.RowStyles.Add(new RowStyle(SizeType.Absolute, h));
				left.RowStyles.Add(new RowStyle(SizeType.Absolute, h));
            }

            PropertiesCollection choice = null;
            // Sub-collections are expanded only below a row that was actually added.
            if (item is ISubCollectionAble && addedThisProperty)
            {
                // An exception is written to the console and the sub-collection is skipped, while
                // the parent row stays in place.
                try
                {
                    choice = ((ISubCollectionAble)item).getChoice();	//This line might throw an exception during eg. array creation.
                }
                catch (Exception e) { Console.WriteLine(e.ToString()); }
			}

            if (choice != null)
            {
                int lvl = 0;
                List<AbstractPropertyItem> items = choice.buildUIObjectList(true);
                items = items.OrderBy(x => x.getSortingKey()).ToList();
                // Sub-items are registered for disposal before their rows are built, including any
                // that the event later hides.
                uiElementsThatNeedDisposal.AddRange(items);
                foreach (AbstractPropertyItem sub in items)
                {
                    lvl += addProperty(sub, level + 1) ? 1 : 0;
                }
            }

            return addedThisProperty;
        }
    }
}

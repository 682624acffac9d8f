/*
 * A dialog that lists caller-supplied items in a flat tree so the user can reorder them, by
 * dragging or with a right-click menu of named sort orders. Each OrderingItem wraps an arbitrary
 * object with a display text and icon. Each comparer passed in becomes one menu entry, adapted to
 * the tree's node type when applied. Clicking Apply sets the dialog result to OK, after which
 * getOrderedNodes returns the items in their on-screen order.
 */
using EnvironmentVariables;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Telerik.WinControls.UI;

namespace GuiTemplates
{
    public partial class ReorderRunsForm : Form
    {
        public class OrderingItem : RadTreeNode
        {
            private object originalObject;
            public OrderingItem(string name, object originalObject, string line2 = null, Image icon = null)
            {
                // A second line is shown under the name.
                this.Text = line2 == null ? name : name + "\n" + line2;
                this.Image = icon;
                this.originalObject = originalObject;

                // Height is 14 px per text line plus 1, with a minimum of 20: one line gives 15,
                // raised to 20; two lines give 29.
                int height = Math.Max(14 * Text.Split('\n').Length + 1, 20);
                this.ItemHeight = height;
                // Each node is marked as not accepting drops, so dragging moves items without
                // nesting one under another.
                this.AllowDrop = false;
            }

            public object OriginalObject
            {
                get
                {
                    return originalObject;
                }
            }
        }

        /// <summary>
        /// Orders by the full display text, including any second line, using string.CompareTo.
        /// ToString supplies the menu caption "Sort by Name".
        /// </summary>
        public class NameOrder : IComparer<ReorderRunsForm.OrderingItem>
        {
            public int Compare(ReorderRunsForm.OrderingItem x, ReorderRunsForm.OrderingItem y)
            {
                return x.Text.CompareTo(y.Text);
            }

            public override string ToString()
            {
                return "Name";
            }
        }

        RadContextMenu orderByMenu = new RadContextMenu();

        public ReorderRunsForm(List<OrderingItem> itemsToOrder,
                               IComparer<OrderingItem>[] suggestedOrders = null)
        {
            InitializeComponent();
            this.ShowInTaskbar = false;
            treeView.TreeViewElement.BorderWidth = 0;
            this.treeView.AllowArbitraryItemHeight = true;
            this.treeView.AllowDragDrop = true;
            this.treeView.MultiSelect = true;
            treeView.MouseUp += TreeView_MouseUp;

            if (suggestedOrders != null)
            {
                // Menu entries are listed alphabetically by each comparer's ToString, which also
                // forms the caption. Each entry carries its comparer in Tag for Item_Click.
                suggestedOrders = suggestedOrders.OrderBy(x =>
                {
                    return x.ToString();
                }).ToArray();
                foreach (IComparer<OrderingItem> order in suggestedOrders)
                {
                    RadMenuItem item = new RadMenuItem("Sort by " + order.ToString());
                    item.Click += Item_Click;
                    item.Tag = order;
                    orderByMenu.Items.Add(item);
                }
            }

            treeView.BeginUpdate();
            // Nodes appear in the list's order until the user moves or sorts them.
            treeView.Nodes.AddRange(itemsToOrder);
            treeView.EndUpdate();
        }

        private void Item_Click(object sender, EventArgs e)
        {
            if (sender is RadMenuItem)
            {
                RadMenuItem item = (RadMenuItem)sender;
                if (item.Tag != null && item.Tag is IComparer<OrderingItem>)
                {
                    // The wrapper adapts the OrderingItem comparer to RadTreeNode so the tree can
                    // sort its own nodes.
                    treeView.Sort(new OrderingItemComparerWrapper((IComparer<OrderingItem>)item.Tag), true);
                }
            }
        }

        private void TreeView_MouseUp(object sender, MouseEventArgs e)
        {
            // With no suggested orders the menu has no items, and right-clicks show nothing.
            if (e.Button == MouseButtons.Right && orderByMenu.Items.Count > 0)
            {
                orderByMenu.Show(treeView, e.X, e.Y);
            }
        }

        private class OrderingItemComparerWrapper : IComparer<RadTreeNode>
        {
            private IComparer<OrderingItem> comparer;
            public OrderingItemComparerWrapper(IComparer<OrderingItem> comparer)
            {
                this.comparer = comparer;
            }
            public int Compare(RadTreeNode x, RadTreeNode y)
            {
                // The casts hold because the constructor adds only OrderingItem nodes.
                return comparer.Compare((OrderingItem)x, (OrderingItem)y);
            }
        }


        public string MessageText
        {
            get
            {
                return descriptionLabel.Text;
            }
            set
            {
                descriptionLabel.Text = value;
            }
        }

        public Label DescriptionLabel
        {
            get
            {
                return descriptionLabel;
            }
        }

        // resorting buttons
        private void applySortLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Setting DialogResult closes a form shown with ShowDialog and returns OK to the
            // caller.
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// gets the items in the form in the order that they are currently showing in the
        /// box. 
        /// </summary>
        /// <returns></returns>
        public List<OrderingItem> getOrderedNodes()
        {
            // Reads the top-level nodes in display order, reflecting any dragging or sorting done
            // so far.
            return treeView.Nodes.Cast<OrderingItem>().ToList();
        }
    }
}

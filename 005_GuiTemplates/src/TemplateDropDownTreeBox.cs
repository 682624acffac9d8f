/*
 * Turns a Telerik drop-down list into a tree picker. When the popup opens, its usual list element
 * is swapped for a host item that wraps a private tree view. Selecting a node closes the popup,
 * raises the selection-changed notification and shows the node's text. Nodes and SelectedItem
 * expose the tree directly.
 */
using System.Drawing;
using System.Windows.Forms;
using Telerik.WinControls;
using Telerik.WinControls.UI;

namespace GuiTemplates {
    public class TemplateDropDownTreeBox : RadDropDownList {
        private RadTreeView radTree = new RadTreeView();
        /// <summary>
        /// Host item that embeds the tree in the popup; it is created once and reused on every
        /// opening.
        /// </summary>
        private RadHostItem h;

        public TemplateDropDownTreeBox() {
            PopupOpened += new System.EventHandler(TemplateDropDownTreeBox_PopupOpened);
            radTree.SelectedNodeChanged += radTree_SelectedNodeChanged;
            h = new RadHostItem(radTree);
            DropDownStyle = RadDropDownStyle.DropDownList;
            DropDownListElement.DropDownSizingMode = SizingMode.UpDownAndRightBottom;
            DropDownListElement.DropDownMinSize = new Size(200, 200);
            RadDropDownListExtensions.FixMultipleMonitorsIssue(this);
        }

        public RadTreeNodeCollection Nodes {
            get {
                return radTree.Nodes;
            }
        }

        private void radTree_SelectedNodeChanged(object sender, RadTreeViewEventArgs e) {
            CloseDropDown();
            // The index argument is always 0, since the tree selection has no list index.
            OnSelectedIndexChanged(sender, 0);
            // A cleared selection shows an empty box.
            this.Text = System.Convert.ToString(radTree.SelectedNode);
        }

        public RadTreeNode SelectedItem {
            get {
                return radTree.SelectedNode;
            }
            set {
                radTree.SelectedNode = value;
            }
        }

        private void TemplateDropDownTreeBox_PopupOpened(object sender, System.EventArgs e) {
            DropDownPopupForm form = DropDownListElement.Popup as DropDownPopupForm;
            // The checks make repeated openings idempotent: the list is removed only if present,
            // and the host is added only once.
            if(form.SizingGripDockLayout.Children.Contains(DropDownListElement.ListElement)) {
                form.SizingGripDockLayout.Children.Remove((DropDownListElement.ListElement));
            }
            if(!form.SizingGripDockLayout.Children.Contains(h)) {
                form.SizingGripDockLayout.Children.Add(h);
            }
        }
    }
}

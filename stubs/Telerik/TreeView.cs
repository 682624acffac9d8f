// Stand-in for Telerik UI for WinForms: a small working replacement built on WinForms; only the members this product calls.
// The tree view: RadTreeNodes are the model, a WinForms TreeView inside the control shows them.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Telerik.WinControls.Enumerations;

namespace Telerik.WinControls.UI
{
    public enum CheckType { None, CheckBox }

    /// <summary>A tree node: text, state and children. ToString gives the text.</summary>
    public class RadTreeNode
    {
        private readonly RadTreeNodeCollection nodes;
        private string text = "";
        private bool expanded;
        private bool visible = true;
        private bool enabled = true;
        private Color foreColor = Color.Empty;
        private Image image;

        public RadTreeNode()
        {
            nodes = new RadTreeNodeCollection(this);
        }

        public RadTreeNode(string text)
            : this()
        {
            this.text = text ?? "";
        }

        public RadTreeNodeCollection Nodes => nodes;

        public RadTreeNode Parent => Collection?.OwnerNode;

        public RadTreeView TreeView => Collection?.TreeView;

        public int Index => Collection != null ? Collection.IndexOf(this) : -1;

        public string Text
        {
            get { return text; }
            set
            {
                text = value ?? "";
                TreeView?.Refresh(this);
            }
        }

        /// <summary>The value of the node: its text, as no value is set.</summary>
        public object Value => text;

        public bool Expanded
        {
            get { return expanded; }
            set
            {
                expanded = value;
                TreeView?.ApplyExpanded(this);
            }
        }

        public bool Visible
        {
            get { return visible; }
            set
            {
                if (visible != value)
                {
                    visible = value;
                    TreeView?.ApplyVisible(this);
                }
            }
        }

        public bool Enabled
        {
            get { return enabled; }
            set
            {
                enabled = value;
                TreeView?.Refresh(this);
            }
        }

        /// <summary>
        /// Read-only in this stub, so a node can only be selected through the tree's SelectedNode.
        /// Telerik lets code select a node by setting this property.
        /// </summary>
        public bool Selected => TreeView != null && TreeView.SelectedNode == this;

        public Color ForeColor
        {
            get { return foreColor.IsEmpty ? SystemColors.WindowText : foreColor; }
            set
            {
                foreColor = value;
                TreeView?.Refresh(this);
            }
        }

        public Image Image
        {
            get { return image; }
            set
            {
                image = value;
                TreeView?.Refresh(this);
            }
        }

        /// <summary>
        /// Always null in this stub and has no setter, unlike Telerik, where a node's tool tip text
        /// can be set.
        /// </summary>
        public string ToolTipText => null;

        public int ItemHeight { get; set; }

        public bool AllowDrop { get; set; } = true;

        /// <summary>
        /// The setter is internal in this stub, so only the tree's own check handling changes it.
        /// In Telerik, code can set a node's check state.
        /// </summary>
        public ToggleState CheckState { get; internal set; }

        public CheckType CheckType => TreeView != null && TreeView.ShowCheckBoxes ? CheckType.CheckBox : CheckType.None;

        /// <summary>The texts from the root down to this node, joined by a backslash.</summary>
        public string FullPath => Parent == null ? text : Parent.FullPath + "\\" + text;

        internal RadTreeNodeCollection Collection { get; set; }

        internal TreeNode View { get; set; }

        internal TreeNodeElement Element { get; set; }

        internal bool HasOwnForeColor => !foreColor.IsEmpty;

        internal void SetExpandedQuietly(bool value)
        {
            expanded = value;
        }

        public void Remove()
        {
            Collection?.Remove(this);
        }

        public override string ToString()
        {
            return text;
        }
    }

    /// <summary>The children of a node or the roots of a tree; changes show in the tree at once.</summary>
    public class RadTreeNodeCollection : Collection<RadTreeNode>
    {
        internal RadTreeNodeCollection(RadTreeNode owner)
        {
            OwnerNode = owner;
        }

        internal RadTreeNodeCollection(RadTreeView owner)
        {
            OwnerTree = owner;
        }

        internal RadTreeNode OwnerNode { get; }

        internal RadTreeView OwnerTree { get; }

        internal RadTreeView TreeView => OwnerTree ?? OwnerNode?.TreeView;

        public void AddRange(IEnumerable<RadTreeNode> nodes)
        {
            foreach (RadTreeNode node in nodes.ToList())
            {
                Add(node);
            }
        }

        protected override void InsertItem(int index, RadTreeNode item)
        {
            if (item.Collection != null)
            {
                item.Collection.Remove(item);
                index = Math.Min(index, Count);
            }
            base.InsertItem(index, item);
            item.Collection = this;
            TreeView?.NodeAdded(item);
        }

        protected override void RemoveItem(int index)
        {
            RadTreeNode item = this[index];
            TreeView?.NodeRemoving(item);
            base.RemoveItem(index);
            item.Collection = null;
        }

        protected override void SetItem(int index, RadTreeNode item)
        {
            RemoveItem(index);
            InsertItem(index, item);
        }

        protected override void ClearItems()
        {
            RadTreeView tree = TreeView;
            foreach (RadTreeNode item in this)
            {
                tree?.NodeRemoving(item);
                item.Collection = null;
            }
            base.ClearItems();
        }
    }

    public class RadTreeViewEventArgs : EventArgs
    {
        public RadTreeViewEventArgs(RadTreeNode node)
        {
            Node = node;
        }

        public RadTreeNode Node { get; }
    }

    public delegate void RadTreeViewEventHandler(object sender, RadTreeViewEventArgs e);

    public class RadTreeViewCancelEventArgs : CancelEventArgs
    {
        internal RadTreeViewCancelEventArgs()
        {
        }
    }

    public delegate void RadTreeViewCancelEventHandler(object sender, RadTreeViewCancelEventArgs e);

    public class CreateTreeNodeElementEventArgs : EventArgs
    {
        public CreateTreeNodeElementEventArgs(RadTreeNode node)
        {
            Node = node;
        }

        public RadTreeNode Node { get; }

        public TreeNodeElement NodeElement { get; set; }
    }

    public delegate void CreateTreeNodeElementEventHandler(object sender, CreateTreeNodeElementEventArgs e);

    public class TreeNodeEditorRequiredEventArgs : EventArgs
    {
        internal TreeNodeEditorRequiredEventArgs(RadTreeNode node)
        {
            Node = node;
        }

        public RadTreeNode Node { get; }

        public Type EditorType { get; set; } = typeof(BaseTextBoxEditor);

        public BaseInputEditor Editor { get; set; }
    }

    public delegate void TreeNodeEditorRequiredEventHandler(object sender, TreeNodeEditorRequiredEventArgs e);

    public class TreeNodeEditorInitializedEventArgs : EventArgs
    {
        internal TreeNodeEditorInitializedEventArgs(RadTreeNode node, BaseInputEditor editor)
        {
            Node = node;
            Editor = editor;
        }

        public RadTreeNode Node { get; }

        public BaseInputEditor Editor { get; }
    }

    public delegate void TreeNodeEditorInitializedEventHandler(object sender, TreeNodeEditorInitializedEventArgs e);

    /// <summary>The element of one node; its content element shows the node's data.</summary>
    public class TreeNodeElement : LightVisualElement
    {
        private TreeNodeContentElement contentElement;

        public RadTreeNode Data { get; internal set; }

        protected override void CreateChildElements()
        {
            contentElement = CreateContentElement();
            contentElement.NodeElement = this;
            Children.Add(contentElement);
        }

        protected virtual TreeNodeContentElement CreateContentElement()
        {
            return new TreeNodeContentElement();
        }

        /// <summary>Brings the content element up to date with the node.</summary>
        public virtual void Synchronize()
        {
            contentElement.Synchronize();
        }
    }

    public class TreeNodeContentElement : LightVisualElement
    {
        public TreeNodeElement NodeElement { get; internal set; }

        public virtual void Synchronize()
        {
            Text = NodeElement?.Data?.Text ?? "";
        }
    }

    public class RadTreeViewElement : LightVisualElement
    {
        private readonly TreeView view;

        internal RadTreeViewElement(TreeView view)
        {
            this.view = view;
        }

        /// <summary>Whether the plus/minus signs and root lines are shown.</summary>
        public bool ShowExpandCollapse
        {
            get { return view.ShowPlusMinus; }
            set
            {
                view.ShowPlusMinus = value;
                view.ShowRootLines = value;
            }
        }
    }

    /// <summary>
    /// A tree of RadTreeNodes shown through a WinForms TreeView filling the control. Selection,
    /// expansion and check boxes of the view go back to the nodes and raise the tree's events.
    /// </summary>
    public class RadTreeView : RadControl
    {
        private readonly TreeView view = new TreeView();
        private readonly RadTreeNodeCollection nodes;
        private readonly Dictionary<Image, string> imageKeys = new Dictionary<Image, string>();
        private RadTreeViewElement treeViewElement;
        private RadTreeNode selectedNode;
        private bool syncing;
        private bool allowDragDrop;
        private bool triStateMode;

        public RadTreeView()
        {
            nodes = new RadTreeNodeCollection(this);
            view.Dock = DockStyle.Fill;
            view.HideSelection = false;
            view.BorderStyle = BorderStyle.None;
            view.BeforeSelect += View_BeforeSelect;
            view.AfterSelect += View_AfterSelect;
            view.AfterExpand += (s, e) => NodeOf(e.Node)?.SetExpandedQuietly(true);
            view.AfterCollapse += (s, e) => NodeOf(e.Node)?.SetExpandedQuietly(false);
            view.AfterCheck += View_AfterCheck;
            view.ItemDrag += View_ItemDrag;
            view.DragOver += View_DragOver;
            view.DragDrop += View_DragDrop;
            view.MouseDown += (s, e) => OnMouseDown(e);
            view.MouseUp += (s, e) => OnMouseUp(e);
            view.MouseClick += (s, e) => OnMouseClick(e);
            view.MouseClick += View_MouseClick;
            view.KeyDown += (s, e) =>
            {
                if (e.KeyCode == Keys.F2)
                {
                    BeginEdit();
                }
            };
            view.DrawNode += View_DrawNode;
            view.Paint += View_Paint;
            view.MouseDoubleClick += (s, e) => OnMouseDoubleClick(e);
            view.KeyDown += (s, e) => OnKeyDown(e);
            view.KeyUp += (s, e) => OnKeyUp(e);
            view.KeyPress += (s, e) => OnKeyPress(e);
            Controls.Add(view);
        }

        public RadTreeNodeCollection Nodes => nodes;

        public RadTreeViewElement TreeViewElement => treeViewElement ?? (treeViewElement = new RadTreeViewElement(view) { Host = this });

        public RadTreeNode SelectedNode
        {
            get { return selectedNode; }
            set { Select(value); }
        }

        public bool AllowArbitraryItemHeight { get; set; }

        public bool AllowDragDrop
        {
            get { return allowDragDrop; }
            set
            {
                allowDragDrop = value;
                view.AllowDrop = value;
            }
        }

        /// <summary>Checking a node checks its children as well.</summary>
        public bool AutoCheckChildNodes { get; set; }

        /// <summary>Check boxes with a third state: a node whose children differ is Indeterminate. Turns check boxes on.</summary>
        public bool TriStateMode
        {
            get { return triStateMode; }
            set
            {
                triStateMode = value;
                if (value)
                {
                    view.CheckBoxes = true;
                }
            }
        }

        /// <summary>
        /// Stored but never read in this stub, so at most one node is ever selected. In Telerik
        /// this setting lets several nodes be selected at once.
        /// </summary>
        public bool MultiSelect { get; set; }

        /// <summary>
        /// Stored but never read in this stub, so rows get no extra gap. In Telerik it sets the
        /// space between nodes.
        /// </summary>
        public int SpacingBetweenNodes { get; set; }

        public event RadTreeViewEventHandler SelectedNodeChanged;

        public event RadTreeViewCancelEventHandler SelectedNodeChanging;

        private CreateTreeNodeElementEventHandler createNodeElement;
        private TextBox editBox;
        private RadTreeNode editedNode;

        public bool AllowEdit { get; set; }

        public event TreeNodeEditorRequiredEventHandler EditorRequired;

        public event TreeNodeEditorInitializedEventHandler EditorInitialized;

        /// <summary>
        /// Edits the selected node (F2 too) in a box over it: a token box offering the suggestions of
        /// the editor element's auto-complete box when it has one, else a text box. Return keeps the
        /// text as the node's text, Escape drops it.
        /// </summary>
        public bool BeginEdit()
        {
            RadTreeNode node = selectedNode;
            if (!AllowEdit || node?.View == null || editBox != null)
            {
                return false;
            }
            TreeNodeEditorRequiredEventArgs args = new TreeNodeEditorRequiredEventArgs(node);
            EditorRequired?.Invoke(this, args);
            // The editor object is only asked for its auto-complete items and is never shown. The
            // typing happens in the box made below, not in the editor itself as it does in
            // Telerik.
            BaseInputEditor editor = args.Editor ?? (BaseInputEditor)Activator.CreateInstance(args.EditorType);
            editor.EditorElement.NotifyLoaded();
            EditorInitialized?.Invoke(this, new TreeNodeEditorInitializedEventArgs(node, editor));
            RadAutoCompleteBoxElement tokens = editor.EditorElement.GetChildrenByType(typeof(RadAutoCompleteBoxElement)).FirstOrDefault() as RadAutoCompleteBoxElement;
            if (tokens != null)
            {
                RadAutoCompleteBox box = new RadAutoCompleteBox { AutoCompleteMode = AutoCompleteMode.Suggest };
                box.AutoCompleteItems.AddRange(tokens.AutoCompleteItems.Select(x => new RadListDataItem(x.Text, x.Value)).ToList());
                editBox = box;
            }
            else
            {
                editBox = new TextBox();
            }
            editedNode = node;
            editBox.Text = node.Text;
            editBox.Bounds = NodeBounds(node.View);
            editBox.KeyDown += EditBox_KeyDown;
            view.Controls.Add(editBox);
            editBox.Focus();
            editBox.SelectionStart = editBox.Text.Length;
            return true;
        }

        public bool EndEdit()
        {
            return FinishEdit(true);
        }

        public void CancelEdit()
        {
            FinishEdit(false);
        }

        private bool FinishEdit(bool keep)
        {
            TextBox box = editBox;
            if (box == null)
            {
                return false;
            }
            editBox = null;
            if (keep)
            {
                editedNode.Text = box.Text;
            }
            view.Controls.Remove(box);
            box.Dispose();
            view.Focus();
            return true;
        }

        private void EditBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Escape)
            {
                e.Handled = e.SuppressKeyPress = true;
                FinishEdit(e.KeyCode == Keys.Return);
            }
        }

        /// <summary>Supplies the element of a node; with a handler the nodes are drawn through their elements.</summary>
        public event CreateTreeNodeElementEventHandler CreateNodeElement
        {
            add
            {
                createNodeElement += value;
                view.DrawMode = TreeViewDrawMode.OwnerDrawText;
            }
            remove { createNodeElement -= value; }
        }

        internal bool ShowCheckBoxes => view.CheckBoxes;

        public void BeginUpdate()
        {
            view.BeginUpdate();
        }

        public void EndUpdate()
        {
            view.EndUpdate();
        }

        public void ExpandAll()
        {
            SetExpandedAll(nodes);
        }

        private void SetExpandedAll(RadTreeNodeCollection collection)
        {
            foreach (RadTreeNode node in collection)
            {
                node.Expanded = true;
                SetExpandedAll(node.Nodes);
            }
        }

        private static RadTreeNode NodeOf(TreeNode view)
        {
            return view?.Tag as RadTreeNode;
        }

        /// <summary>The element of a node (made once through CreateNodeElement), synchronized with the node.</summary>
        private TreeNodeElement ElementOf(RadTreeNode node)
        {
            if (node.Element == null && createNodeElement != null)
            {
                CreateTreeNodeElementEventArgs args = new CreateTreeNodeElementEventArgs(node);
                createNodeElement(this, args);
                node.Element = args.NodeElement ?? new TreeNodeElement();
            }
            if (node.Element != null)
            {
                node.Element.Data = node;
                node.Element.Synchronize();
            }
            return node.Element;
        }

        private Rectangle NodeBounds(TreeNode tn)
        {
            return new Rectangle(tn.Bounds.X, tn.Bounds.Y, Math.Max(tn.Bounds.Width, view.ClientSize.Width - tn.Bounds.X), tn.Bounds.Height);
        }

        private void View_DrawNode(object sender, DrawTreeNodeEventArgs e)
        {
            RadTreeNode node = NodeOf(e.Node);
            TreeNodeElement element = node != null ? ElementOf(node) : null;
            if (element == null)
            {
                e.DrawDefault = true;
                return;
            }
            Rectangle r = NodeBounds(e.Node);
            bool selected = (e.State & TreeNodeStates.Selected) != 0;
            using (SolidBrush brush = new SolidBrush(selected ? SystemColors.Highlight : view.BackColor))
            {
                e.Graphics.FillRectangle(brush, r);
            }
            ElementPainter.Paint(e.Graphics, element, r, selected ? SystemColors.HighlightText : node.ForeColor);
        }

        /// <summary>Over the tick the view draws for an Indeterminate node (its Checked is true), a filled square.</summary>
        private void View_Paint(object sender, PaintEventArgs e)
        {
            for (TreeNode tn = view.TopNode; view.CheckBoxes && tn != null && tn.Bounds.Top < view.ClientSize.Height; tn = tn.NextVisibleNode)
            {
                if (NodeOf(tn)?.CheckState == ToggleState.Indeterminate)
                {
                    // Where the view puts the box: left of the node's image, centred in the row.
                    int left = tn.Bounds.Left + 5 - view.Indent - (view.ImageList != null ? view.ImageList.ImageSize.Width + 3 : 0);
                    int middle = tn.Bounds.Top + tn.Bounds.Height / 2;
                    using (SolidBrush back = new SolidBrush(view.BackColor))
                    {
                        e.Graphics.FillRectangle(back, left + 2, middle - 2, 8, 8);
                    }
                    e.Graphics.FillRectangle(Brushes.Black, left + 3, middle - 1, 6, 6);
                }
            }
        }

        private void View_MouseClick(object sender, MouseEventArgs e)
        {
            TreeNode tn = view.GetNodeAt(e.Location);
            TreeNodeElement element = NodeOf(tn) != null ? ElementOf(NodeOf(tn)) : null;
            if (element != null)
            {
                ElementPainter.Click(element, NodeBounds(tn), e.Location);
            }
        }

        /// <summary>Selects a node, raising SelectedNodeChanging (which may cancel) and SelectedNodeChanged.</summary>
        private bool Select(RadTreeNode node)
        {
            if (node == selectedNode)
            {
                return true;
            }
            // The arguments carry no node in this stub, so handlers cannot tell which node is
            // about to be selected. Telerik's event arguments name that node.
            RadTreeViewCancelEventArgs args = new RadTreeViewCancelEventArgs();
            SelectedNodeChanging?.Invoke(this, args);
            if (args.Cancel)
            {
                ShowSelection();
                return false;
            }
            selectedNode = node;
            ShowSelection();
            SelectedNodeChanged?.Invoke(this, new RadTreeViewEventArgs(node));
            return true;
        }

        private void ShowSelection()
        {
            syncing = true;
            view.SelectedNode = selectedNode?.View;
            syncing = false;
        }

        private void View_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            if (syncing)
            {
                return;
            }
            RadTreeNode node = NodeOf(e.Node);
            if (node != null && !node.Enabled)
            {
                e.Cancel = true;
            }
        }

        private void View_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (!syncing)
            {
                Select(NodeOf(e.Node));
            }
        }

        private void View_AfterCheck(object sender, TreeViewEventArgs e)
        {
            if (syncing)
            {
                return;
            }
            RadTreeNode node = NodeOf(e.Node);
            if (node == null)
            {
                return;
            }
            syncing = true;
            SetCheckState(node, e.Node.Checked ? ToggleState.On : ToggleState.Off, AutoCheckChildNodes);
            if (triStateMode)
            {
                for (RadTreeNode parent = node.Parent; parent != null; parent = parent.Parent)
                {
                    ToggleState state = parent.Nodes.All(x => x.CheckState == ToggleState.On) ? ToggleState.On
                        : parent.Nodes.All(x => x.CheckState == ToggleState.Off) ? ToggleState.Off : ToggleState.Indeterminate;
                    SetCheckState(parent, state, false);
                }
                view.Invalidate();
            }
            syncing = false;
        }

        private static void SetCheckState(RadTreeNode node, ToggleState state, bool children)
        {
            node.CheckState = state;
            if (node.View != null)
            {
                node.View.Checked = state != ToggleState.Off;
            }
            if (children)
            {
                foreach (RadTreeNode child in node.Nodes)
                {
                    SetCheckState(child, state, true);
                }
            }
        }

        private void View_ItemDrag(object sender, ItemDragEventArgs e)
        {
            RadTreeNode node = NodeOf(e.Item as TreeNode);
            if (allowDragDrop && node != null)
            {
                view.DoDragDrop(new DataObject(typeof(RadTreeNode).FullName, node), DragDropEffects.Move);
            }
        }

        private void View_DragOver(object sender, DragEventArgs e)
        {
            e.Effect = allowDragDrop && e.Data.GetDataPresent(typeof(RadTreeNode)) ? DragDropEffects.Move : DragDropEffects.None;
        }

        /// <summary>A node dropped on a node that allows drops becomes its child, otherwise it is put before it.</summary>
        private void View_DragDrop(object sender, DragEventArgs e)
        {
            RadTreeNode dragged = e.Data.GetData(typeof(RadTreeNode)) as RadTreeNode;
            RadTreeNode target = NodeOf(view.GetNodeAt(view.PointToClient(new Point(e.X, e.Y))));
            if (dragged == null || target == null || dragged == target)
            {
                return;
            }
            for (RadTreeNode n = target; n != null; n = n.Parent)
            {
                if (n == dragged)
                {
                    return;
                }
            }
            dragged.Remove();
            if (target.AllowDrop)
            {
                target.Nodes.Add(dragged);
            }
            else
            {
                target.Collection.Insert(target.Index, dragged);
            }
            Select(dragged);
        }

        internal void NodeAdded(RadTreeNode node)
        {
            TreeNodeCollection target = ViewCollectionOf(node.Collection);
            if (target != null && node.Visible)
            {
                Show(node, target);
            }
        }

        internal void NodeRemoving(RadTreeNode node)
        {
            for (RadTreeNode n = selectedNode; n != null; n = n.Parent)
            {
                if (n == node)
                {
                    selectedNode = null;
                    break;
                }
            }
            RemoveView(node);
        }

        internal void ApplyVisible(RadTreeNode node)
        {
            if (!node.Visible)
            {
                RemoveView(node);
            }
            else
            {
                NodeAdded(node);
            }
        }

        private void RemoveView(RadTreeNode node)
        {
            if (node.View != null)
            {
                syncing = true;
                node.View.Remove();
                syncing = false;
                ClearViews(node);
            }
        }

        internal void ApplyExpanded(RadTreeNode node)
        {
            if (node.View != null)
            {
                if (node.Expanded)
                {
                    node.View.Expand();
                }
                else
                {
                    node.View.Collapse();
                }
            }
        }

        /// <summary>Shows the current text, colour, image and check state of a node.</summary>
        internal void Refresh(RadTreeNode node)
        {
            TreeNode tn = node.View;
            if (tn == null)
            {
                return;
            }
            tn.Text = node.Text;
            tn.ForeColor = !node.Enabled ? SystemColors.GrayText : node.HasOwnForeColor ? node.ForeColor : Color.Empty;
            if (node.Image != null || view.ImageList != null)
            {
                string key = ImageKey(node.Image);
                tn.ImageKey = key;
                tn.SelectedImageKey = key;
            }
            bool check = node.CheckState != ToggleState.Off;
            if (tn.Checked != check)
            {
                syncing = true;
                tn.Checked = check;
                syncing = false;
            }
        }

        private string ImageKey(Image image)
        {
            if (view.ImageList == null)
            {
                view.ImageList = new ImageList { ColorDepth = ColorDepth.Depth32Bit, ImageSize = new Size(16, 16) };
                view.ImageList.Images.Add("", new Bitmap(16, 16));
            }
            if (image == null)
            {
                return "";
            }
            string key;
            if (!imageKeys.TryGetValue(image, out key))
            {
                key = "i" + imageKeys.Count;
                imageKeys[image] = key;
                view.ImageList.Images.Add(key, image);
            }
            return key;
        }

        private TreeNodeCollection ViewCollectionOf(RadTreeNodeCollection collection)
        {
            if (collection.OwnerTree == this)
            {
                return view.Nodes;
            }
            return collection.OwnerNode?.View?.Nodes;
        }

        private void Show(RadTreeNode node, TreeNodeCollection target)
        {
            int index = 0;
            foreach (RadTreeNode sibling in node.Collection)
            {
                if (sibling == node)
                {
                    break;
                }
                if (sibling.View != null)
                {
                    index++;
                }
            }
            TreeNode tn = new TreeNode(node.Text) { Tag = node };
            node.View = tn;
            // The WinForms view has one row height for all nodes, so a taller node raises the
            // height of every row here. Telerik can size each node on its own when
            // AllowArbitraryItemHeight is set.
            if ((createNodeElement != null || AllowArbitraryItemHeight) && node.ItemHeight > view.ItemHeight)
            {
                view.ItemHeight = node.ItemHeight;
            }
            Refresh(node);
            syncing = true;
            target.Insert(index, tn);
            syncing = false;
            foreach (RadTreeNode child in node.Nodes)
            {
                if (child.Visible)
                {
                    Show(child, tn.Nodes);
                }
            }
            ApplyExpanded(node);
            if (node == selectedNode)
            {
                ShowSelection();
            }
        }

        private static void ClearViews(RadTreeNode node)
        {
            node.View = null;
            foreach (RadTreeNode child in node.Nodes)
            {
                ClearViews(child);
            }
        }
    }
}

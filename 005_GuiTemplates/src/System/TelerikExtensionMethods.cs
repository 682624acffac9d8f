/*
 * Extension helpers for WinForms controls and Telerik tree views. They turn window repainting off
 * and on, dispose control trees, gather nodes in depth-first order, sort node collections in place
 * and render a tree as indented text. SuspendDrawing and ResumeDrawing are meant to be called as a
 * pair around bulk changes. The Sort overloads wrap the recursive SortTree in
 * BeginUpdate/EndUpdate and put the selected node back afterwards. Print builds the text through
 * printRecursive, which carries the set of levels that still need a vertical connector.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Collections;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Telerik.WinControls.UI;
using Telerik.WinControls.Data;
using Telerik.WinControls;
using Telerik.WinControls.UI.Docking;
using Telerik.WinControls.Enumerations;
using Telerik.WinControls.Primitives;

namespace System
{
		public static class TelerikExtensionMethods
		{
				// Télérik Trees need to suspend the drawing or they flicker like Hell

				// SuspendLayout, ResumeLayout, BeginUpdate and EndUpdate don't work here (!?) 
				// Reduce occurances of Double-run by
				// http://stackoverflow.com/questions/487661/how-do-i-suspend-painting-for-a-control-and-its-children
				// "WM_SETREDRAW" is a magic value for the Win32 api
				const int WM_SETREDRAW = 0x0B;
				static readonly char CHECKED = '☒';
				static readonly char UNCHECKED = '☐';
				static readonly char INTERMEDIATE = '▣';
				/// <summary>
				/// Box-drawing characters that printRecursive combines into tree connectors, with
				/// one glyph per check state shown before a checkbox node's text.
				/// </summary>
				static readonly char VLINE = '\u2502';
				static readonly char HLINE = '\u2500';
				static readonly char LLINE = '\u2514';
				static readonly char CLINE = '\u251c';
				//http://unicode-table.com/en/

				[DllImport("user32.dll", EntryPoint = "SendMessage")]
				public static extern int SendMessage(IntPtr hWnd, int wMsg, bool wParam, int lParam);

				/// <summary>
				/// Sends WM_SETREDRAW with false so the window stops repainting until ResumeDrawing
				/// is called on the same control; a null control is ignored.
				/// </summary>
				public static void SuspendDrawing(this Control parent) {
						if (parent != null) {
								IntPtr ptrDum = parent.Handle; // WHY???
								SendMessage(parent.Handle, WM_SETREDRAW, false, 0);
						}
				}

				public static void ResumeDrawing(this Control parent) {
						if (parent != null) {
								IntPtr ptrDum = parent.Handle; // WHY???
								// Refresh is needed after re-enabling redraw, because changes made
								// while drawing was off were never painted.
								SendMessage(parent.Handle, WM_SETREDRAW, true, 0);
								parent.Refresh();
						}
				}

				/// <summary>
				/// Gives the sibling just before the node, or its parent when it is the first
				/// child; for example, index 2 returns sibling 1 and index 0 returns the parent. A
				/// root-level node always gets null, even when it has earlier siblings.
				/// </summary>
				public static RadTreeNode getPreviousNode(this RadTreeNode node) {
                        //
                        // Returns the previous node in the tree.
                        //
						if (node.Index > 0 && node.Parent != null) {
								return node.Parent.Nodes[node.Index - 1];
						} else if (node.Parent != null) {
								return node.Parent;
						} else {
								return null;
						}
				}

				/// <summary>
				/// Returns null for a node that is not attached to a tree view.
				/// </summary>
				public static Form FindForm(this RadTreeNode node) {
						if (node.TreeView != null) {
								return node.TreeView.FindForm();
						} else {
								return null;
						}
				}

				/// <summary>
				/// Works depth-first, so grandchildren are disposed before their parents and the
				/// control itself goes last.
				/// </summary>
				public static void RecursiveDispose(this Control c) {
						//dispose child controls
						// A copy is walked, since each disposed child leaves c.Controls.
						foreach (Control ctrl in c.Controls.Cast<Control>().ToList()) {
								ctrl.RecursiveDispose();
						}
						c.Controls.Clear();

						// Errors while disposing the context menu are swallowed; the reference is
						// cleared either way.
						if (c.ContextMenu != null) {
								try {
										c.ContextMenu.Dispose();
								} catch { }
								c.ContextMenu = null;
						}

						//dispose itself
						try {
								c.Dispose();
						} catch { }
				}

				/// <summary>
				/// Collects selected nodes in pre-order, top to bottom as displayed, across all
				/// root nodes. The list is empty when nothing is selected.
				/// </summary>
				public static List<RadTreeNode> getSelectedNodesInTreeOrder(this RadTreeView treeView) {
						//
						// Recursive selected nodes
						//
						List<RadTreeNode> selectedNodes = new List<RadTreeNode>();
						foreach (RadTreeNode n in treeView.Nodes) {
								getSelectedNodesInTreeOrderRecursive(n, selectedNodes);
						}
						return selectedNodes;
				}

				/// <summary>
				/// Returns every descendant in pre-order but leaves out the root node itself; a
				/// node with no children gives an empty list.
				/// </summary>
				public static List<RadTreeNode> getAllNodes(this RadTreeNode rootNode) {
						//
						// Recursive all nodes
						//
						List<RadTreeNode> nodes = new List<RadTreeNode>();
						foreach (RadTreeNode n in rootNode.Nodes) {
								getChildeNodesRecursively(n, nodes);
						}
						return nodes;
				}

				private static void getChildeNodesRecursively(RadTreeNode node, List<RadTreeNode> nodeList) {
						nodeList.Add(node);
						foreach (RadTreeNode n in node.Nodes) {
								getChildeNodesRecursively(n, nodeList);
						}
				}

				private static void getSelectedNodesInTreeOrderRecursive(RadTreeNode node, List<RadTreeNode> selectedNodes) {
						if (node.Selected) {
								selectedNodes.Add(node);
						}
						foreach (RadTreeNode n in node.Nodes) {
								getSelectedNodesInTreeOrderRecursive(n, selectedNodes);
						}
				}

				/// <summary>
				/// Returns leaves only. A leaf counts if it is selected itself or has any selected
				/// ancestor; selected branch nodes are never added. For example, a selected branch
				/// B with leaves L1 and L2 yields [L1, L2].
				/// </summary>
				public static List<RadTreeNode> getDescendantLeavesOfSelectedNodesInTreeOrder(this RadTreeView treeView) {
						//
						// Recursive.
						// Q: What are the leaves that are on branches of selected nodes or are the descendant leaves of selected brances?
						//
						List<RadTreeNode> leaves = new List<RadTreeNode>();
						foreach (RadTreeNode n in treeView.Nodes) {
								getSelectedDescendantsInTreeOrderRecursive(n, leaves, false);
						}
						return leaves;
				}

				/// <summary>
				/// ancestorIsSelected becomes true once any node on the path is selected, and it
				/// stays true for that whole subtree.
				/// </summary>
				private static void getSelectedDescendantsInTreeOrderRecursive(RadTreeNode node, List<RadTreeNode> selectedLeaves, bool ancestorIsSelected) {
						if (node.Nodes.Count == 0 && (node.Selected || ancestorIsSelected)) {
								//
								// This is a selected leaf
								//
								selectedLeaves.Add(node);
						} else {
								//
								// This node may have children that are selected
								//
								foreach (RadTreeNode n in node.Nodes) {
										if (node.Selected || ancestorIsSelected) {
												getSelectedDescendantsInTreeOrderRecursive(n, selectedLeaves, true); //if cluster or leaf is slected, than all descendants are selected also
										} else {
												getSelectedDescendantsInTreeOrderRecursive(n, selectedLeaves, false); //continue checks. If no ancestor are selected
										}
								}
						}
				}

				/// <summary>
				/// Uses reflection to set the non-public static field radMessageBoxForm of
				/// RadMessageBox to null. If that field does not exist, GetField returns null and
				/// the SetValue call throws.
				/// </summary>
				public static void ResetMessageBox() {
						typeof(Telerik.WinControls.RadMessageBox).GetField(
								"radMessageBoxForm", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
				}

				/// <summary>
				/// Orders nodes by their Text using string.CompareTo, which is a culture-sensitive
				/// comparison.
				/// </summary>
				public class AscendingSortComparer : IComparer<RadTreeNode>
				{
						public int Compare(RadTreeNode a, RadTreeNode b) {
								return a.Text.CompareTo(b.Text);
						}
				}

				/// <summary>
				/// When includingRoots is false, root nodes keep their order and only their
				/// descendants are sorted. Without a comparer, nodes are sorted by Text in
				/// ascending order.
				/// </summary>
				public static void Sort(this RadTreeView tree, IComparer<RadTreeNode> comparer = null, bool includingRoots = false) {
						if (comparer == null) {
								comparer = new AscendingSortComparer();
						}

						tree.BeginUpdate();
						// The selected node is saved before sorting because the nodes are removed
						// and re-added, and it is restored after EndUpdate.
						var selection = tree.SelectedNode;

						if (includingRoots) {
								SortTree(tree.Nodes, comparer, true);
						} else {
								foreach (RadTreeNode rootNode in tree.Nodes) {
										SortTree(rootNode.Nodes, comparer, true); //True - means we're also recursively sorting all child nodes
								}
						}

						tree.EndUpdate();
						tree.SelectedNode = selection;
				}

				public static void Sort(this RadTreeNode node) {
						node.Sort(new TelerikExtensionMethods.AscendingSortComparer());
				}

				/// <summary>
				/// Outside a tree view there is nothing to suspend or reselect, so only the
				/// children are sorted.
				/// </summary>
				public static void Sort(this RadTreeNode node, IComparer<RadTreeNode> comparer) {
						bool inTreeView = false;
						RadTreeNode selection = null;
						if (node.TreeView != null) {
								node.TreeView.BeginUpdate(); //update suspending the layout, to prevent the brief flicker effect.
								selection = node.TreeView.SelectedNode;
								inTreeView = true;
						}

						//Recursively sort child node
						node.Nodes.SortTree(comparer, true); //True - means we're also recursively sorting all child nodes

						if (inTreeView) {
								node.TreeView.EndUpdate();
								node.TreeView.SelectedNode = selection; //Selection gets lost by update calls.
						}
				}

				public static void SortTree(this RadTreeNodeCollection nodeCollection, Boolean recursive = true) {
						SortTree(nodeCollection, new TelerikExtensionMethods.AscendingSortComparer(), recursive);
				}

				/// <summary>
				/// Works post-order: each node's children are sorted before the node is added to
				/// the list for its own level. Collections with zero or one node are left
				/// untouched.
				/// </summary>
				public static void SortTree(this RadTreeNodeCollection nodeCollection, IComparer<RadTreeNode> comparer, Boolean recursive = true) {
						var childeNodes = new List<RadTreeNode>();
						foreach (RadTreeNode innerNode in nodeCollection) {
								if (recursive) {
										SortTree(innerNode.Nodes, comparer, recursive);
								}
								childeNodes.Add(innerNode);
						}

						if (childeNodes.Count > 1) {
								try {
										childeNodes.Sort(comparer);
								} catch {
								}
								// The collection is reordered by clearing it and adding the sorted
								// list back, since it is not sorted in place.
								nodeCollection.Clear();
								nodeCollection.AddRange(childeNodes);
						}
				}

				public static void SortTree(List<RadTreeNode> nodeCollection) {
						SortTree(nodeCollection, new TelerikExtensionMethods.AscendingSortComparer());
				}

				/// <summary>
				/// The given list is sorted in place but is not written back to any tree
				/// collection. Each item's child collection in the tree is reordered recursively.
				/// </summary>
				public static void SortTree(List<RadTreeNode> nodeCollection, IComparer<RadTreeNode> comparer) {
						//Recursively sort child nodes
						foreach (RadTreeNode innerNode in nodeCollection) {
								SortTree(innerNode.Nodes, comparer, true);
						}

						if (nodeCollection.Count > 1) {
								nodeCollection.Sort(comparer);
						}
				}

				/// <summary>
				/// Only the last root is printed with the closing └ connector; the others use ├.
				/// </summary>
				public static string Print(this RadTreeView tree) {
						StringBuilder builder = new StringBuilder();
						for (int i = 0; i < tree.Nodes.Count; i++) {
								builder.Append(tree.Nodes[i].Print(i == tree.Nodes.Count - 1));
						}
						return builder.ToString();
				}

				public static string Print(this RadTreeNode node, bool last = true) {
						StringBuilder builder = new StringBuilder();
						HashSet<int> continousLines = new HashSet<int>();
						printRecursive(node, builder, 0, continousLines, last);
						return builder.ToString();
				}

				/// <summary>
				/// continousLines holds the indent levels where an ancestor still has later
				/// siblings and so needs a │. For example, at level 2 with {0}, the prefix is "│  "
				/// followed by three spaces, then "└─ " or "├─ ".
				/// </summary>
				private static void printRecursive(this RadTreeNode node, StringBuilder builder, int level, HashSet<int> continousLines, bool last) {
						var str = "";
						for (int i = 0; i < level; i++) {
								if (continousLines.Contains(i)) {
										str += (VLINE + "  ");
								} else {
										str += ("   ");
								}
						}

						var lstr = last ? (LLINE + "" + HLINE + " ") : (CLINE + "" + HLINE + " ");

						var tail = "";
						// A checkbox node gets a ☒, ▣ or ☐ glyph before its text for On,
						// Indeterminate or any other state; other nodes get no glyph.
						if (node.CheckType == Telerik.WinControls.UI.CheckType.CheckBox) {
								if (node.CheckState == ToggleState.On) {
										tail = CHECKED + " ";
								} else if (node.CheckState == ToggleState.Indeterminate) {
										tail = INTERMEDIATE + " ";
								} else {
										tail = UNCHECKED + " ";
								}
						}
						str += (lstr + tail + node.Text + Environment.NewLine);
						builder.Append(str);

						// Each child level gets its own copy of the set, so a line added for one
						// branch does not leak into its siblings.
						var children = new HashSet<int>(continousLines);
						if (!last) {
								//add the continuous line here
								children.Add(level);
						}
						for (int i = 0; i < node.Nodes.Count; i++) {
								printRecursive(node.Nodes[i], builder, level + 1, children, i == node.Nodes.Count - 1);
						}

				}
		}

}

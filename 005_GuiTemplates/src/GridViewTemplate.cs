/*
 * Wraps RadGridView as a read-only grid that fills its parent and selects single cells. Sorting,
 * grouping, filtering, editing, row adding and reordering are turned off. Callers turn features
 * back on with the enable methods after construction. Two flags set by those methods steer the
 * mouse-down and context-menu handlers, and two formatting handlers paint selected cells light
 * blue and all other cells white.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Telerik.WinControls;
using Telerik.WinControls.Layouts;
using Telerik.WinControls.UI;

using Padding = System.Windows.Forms.Padding;

namespace GuiTemplates
{
    public class GridViewTemplate : RadGridView
    {
        /// <summary>
        /// When true, a left click on a column header selects every cell of that column.
        /// </summary>
        bool allowColumnSelection = false;
        /// <summary>
        /// While true, context menus opened on row header cells are cancelled.
        /// </summary>
        bool disableRowHeaderContextMenu = true;
        public GridViewTemplate() : base()
        {
            this.Dock = DockStyle.Fill;
            this.EnableRadAccessibilityObjects = false;
            this.SelectionMode = GridViewSelectionMode.CellSelect;
            this.MasterTemplate.AutoSizeColumnsMode = GridViewAutoSizeColumnsMode.Fill;
            this.MasterTemplate.BestFitColumns();

            this.EnableSorting = false;
            this.MultiSelect = false;
            this.AllowAddNewRow = false;
            this.EnableGrouping = false;
            this.EnableFiltering = false;
            this.AllowColumnHeaderContextMenu = false;
            this.AllowColumnReorder = false;
            this.AllowDeleteRow = false;
            this.AllowEditRow = false;
            this.AllowRowReorder = false;
            this.ReadOnly = true;
            
            this.MouseDown += GridViewTemplate_MouseDown;
            this.ViewCellFormatting += GridViewTemplate_ViewCellFormatting;
            this.CellFormatting += GridViewTemplate_CellFormatting;
            this.ContextMenuOpening += GridViewTemplate_ContextMenuOpening;

            this.GridViewElement.BorderColor = TemplateColors.BORDER_DARK;
        }

        /// <summary>
        /// Returns the first top-level item whose Text matches exactly, or null; submenus are not
        /// searched.
        /// </summary>
        RadMenuItemBase GetRadMenuItemByText(RadDropDownMenu menu, string title)
        {
            foreach (RadMenuItemBase item in menu.Items)
            {
                if (item.Text == title)
                {
                    return item;
                }
            }
            return null;
        }

        public void noBorders()
        {
            this.GridViewElement.BorderWidth = 0;
        }

        /// <summary>
        /// Reporting the base grid's class name makes themes styled for RadGridView apply to this
        /// subclass.
        /// </summary>
        public override string ThemeClassName
        {
            get
            {
                return "Telerik.WinControls.UI.RadGridView";
            }

            set
            {
                base.ThemeClassName = value;
            }
        }

        /// <summary>
        /// FourBorders lets each side have its own width; the bottom width is left unchanged.
        /// </summary>
        public void onlyTopBorder()
        {
            this.GridViewElement.BorderBoxStyle = BorderBoxStyle.FourBorders;
            this.GridViewElement.BorderTopWidth = 1f;
            this.GridViewElement.BorderTopColor = TemplateColors.BORDER_LIGHT;
            this.GridViewElement.BorderLeftWidth = 0;
            this.GridViewElement.BorderRightWidth = 0;
        }

        /// <summary>
        /// Undoes both edit locks that the constructor sets.
        /// </summary>
        public void enableRowEditing()
        {
            this.ReadOnly = false;
            this.AllowEditRow = true;
        }

        public void enableSorting()
        {
            this.EnableSorting = true;
        }

        public void enableMultiSelect()
        {
            this.MultiSelect = true;
        }

        /// <summary>
        /// Restores the constructor's Fill mode if it has been changed since.
        /// </summary>
        public void autoFillColumns()
        {
            this.MasterTemplate.AutoSizeColumnsMode = GridViewAutoSizeColumnsMode.Fill;
        }

        public void enableRowSelection()
        {
            this.SelectionMode = GridViewSelectionMode.FullRowSelect;
        }

        public void enableGrouping()
        {
            this.EnableGrouping = true;
        }

        public void enableFiltering()
        {
            this.EnableFiltering = true;
        }

        public void enableColumnSelection()
        {
            this.allowColumnSelection = true;
        }

        public void enableMultiSelection()
        {
            this.MultiSelect = true;
        }

        public void enableRowHeaderRowContextMenu()
        {
            this.disableRowHeaderContextMenu = false;
        }


        /// <summary>
        /// Only a left click with column selection enabled takes the first branch; a left click
        /// without it matches neither branch.
        /// </summary>
        private void GridViewTemplate_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && allowColumnSelection)
            {
                // The selection is cleared before the hit test, so a left click anywhere, even off
                // a header, clears it.
                this.ClearSelection();
                // The as-cast yields null for anything that is not a header cell, such as a data
                // cell or empty space.
                GridHeaderCellElement hitItem = this.ElementTree.GetElementAtPoint(e.Location) as GridHeaderCellElement;
                if (hitItem != null)
                {
                    foreach (GridViewRowInfo row in this.Rows)
                    {
                        // Marks the cell at the header's column index in every row of Rows.
                        row.Cells[hitItem.ColumnIndex].IsSelected = true;
                    }
                }
            }
            else if (e.Button == MouseButtons.Right)
            {
                GridHeaderCellElement hitItem = this.ElementTree.GetElementAtPoint(e.Location) as GridHeaderCellElement;
                if (hitItem != null)
                {
                    // Makes the column under the pointer current before the context menu opens.
                    hitItem.ColumnInfo.IsCurrent = true;
                }
            }              
        }

        private void GridViewTemplate_ContextMenuOpening(object sender, ContextMenuOpeningEventArgs e)
        {
            // Row-header menus are blocked only while disableRowHeaderContextMenu is true;
            // enableRowHeaderRowContextMenu clears that flag.
            if (e.ContextMenuProvider is GridRowHeaderCellElement && disableRowHeaderContextMenu)
            {
                e.Cancel = true;
            }

            // The item is found by its exact displayed text, so this removal depends on the menu
            // showing that wording.
            RadMenuItemBase cfItem = GetRadMenuItemByText(e.ContextMenu, "Conditional Formatting");
            if (cfItem != null)
            {
                e.ContextMenu.Items.Remove(cfItem);
            }
        }

        private void GridViewTemplate_CellFormatting(object sender, CellFormattingEventArgs e)
        {
            // The current cell gets no background fill.
            if (e.CellElement.IsCurrent)
            {
                e.CellElement.DrawFill = false;
            }
        }     

        private void GridViewTemplate_ViewCellFormatting(object sender, CellFormattingEventArgs e)
        {
            // Every branch sets padding, color, color count and fill again, so no cell keeps
            // values from an earlier pass.
            e.CellElement.Padding = new Padding(3, 1, 3, 1);

            if (e.CellElement.IsSelected)
            {
                e.CellElement.BackColor = Color.LightBlue;
                // With one color only BackColor is drawn, so no gradient appears.
                e.CellElement.NumberOfColors = 1;
                e.CellElement.DrawFill = true;
            }
            else
            {
                e.CellElement.BackColor = Color.White;
                e.CellElement.NumberOfColors = 1;
                e.CellElement.DrawFill = true;
            }
        }
    }
}

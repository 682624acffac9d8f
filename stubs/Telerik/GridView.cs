// Stand-in for Telerik UI for WinForms: a small working replacement built on WinForms; only the members this product calls.
// The grid: a DataGridView seen through Telerik's row, cell and template objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Telerik.WinControls.UI
{
    public enum GridViewAutoSizeColumnsMode { None, Fill }

    public enum GridViewSelectionMode { CellSelect, FullRowSelect }

    public interface IInputEditor
    {
        object Value { get; }

        event EventHandler ValueChanged;
    }

    /// <summary>A column of the grid.</summary>
    public class GridViewColumn
    {
        internal GridViewColumn(RadGridView grid, DataGridViewColumn column)
        {
            Grid = grid;
            Column = column;
        }

        internal RadGridView Grid { get; }

        internal DataGridViewColumn Column { get; }

        /// <summary>Setting it moves the current cell into this column.</summary>
        public bool IsCurrent
        {
            get { return Grid.CurrentCell != null && Grid.CurrentCell.ColumnIndex == Column.Index; }
            set
            {
                int row = Grid.CurrentCell != null ? Grid.CurrentCell.RowIndex : (Grid.RowCount > 0 ? 0 : -1);
                if (value && row >= 0 && Column.Visible)
                {
                    Grid.CurrentCell = Grid[Column.Index, row];
                }
            }
        }
    }

    public class GridViewDataColumn : GridViewColumn
    {
        internal GridViewDataColumn(RadGridView grid, DataGridViewColumn column)
            : base(grid, column)
        {
        }
    }

    public class GridViewCellInfo
    {
        private readonly DataGridViewCell cell;

        internal GridViewCellInfo(DataGridViewCell cell)
        {
            this.cell = cell;
        }

        public bool IsSelected
        {
            get { return cell.Selected; }
            set { cell.Selected = value; }
        }
    }

    public class GridViewCellInfoCollection : ReadOnlyCollection<GridViewCellInfo>
    {
        internal GridViewCellInfoCollection(IList<GridViewCellInfo> list)
            : base(list)
        {
        }
    }

    /// <summary>A row of the grid.</summary>
    public class GridViewRowInfo
    {
        internal GridViewRowInfo(RadGridView grid, DataGridViewRow row)
        {
            Grid = grid;
            Row = row;
        }

        internal RadGridView Grid { get; }

        internal DataGridViewRow Row { get; }

        public int Index => Row != null ? Row.Index : -1;

        /// <summary>
        /// Each read builds a new collection of new cell objects, so two reads give different
        /// objects. In Telerik a row keeps its Cells collection.
        /// </summary>
        public GridViewCellInfoCollection Cells => new GridViewCellInfoCollection(Row.Cells.Cast<DataGridViewCell>().Select(c => new GridViewCellInfo(c)).ToList());

        /// <summary>Setting it moves the current cell into this row, keeping the column.</summary>
        public bool IsCurrent
        {
            get { return Row != null && Grid.CurrentCell != null && Grid.CurrentCell.RowIndex == Row.Index; }
            set
            {
                if (value && Row != null && Grid.ColumnCount > 0)
                {
                    int column = Grid.CurrentCell != null ? Grid.CurrentCell.ColumnIndex : Grid.Columns.GetFirstColumn(DataGridViewElementStates.Visible).Index;
                    Grid.CurrentCell = Grid[column, Row.Index];
                }
            }
        }
    }

    /// <summary>The filter row; updates may be held back while a filter value is set.</summary>
    public class GridViewFilteringRowInfo : GridViewRowInfo
    {
        internal GridViewFilteringRowInfo(RadGridView grid)
            : base(grid, null)
        {
        }

        internal int UpdateSuspendCount { get; private set; }

        internal void SuspendUpdate()
        {
            UpdateSuspendCount++;
        }

        internal void ResumeUpdate()
        {
            UpdateSuspendCount = Math.Max(0, UpdateSuspendCount - 1);
            if (UpdateSuspendCount == 0)
            {
                Grid.Invalidate();
            }
        }
    }

    /// <summary>The rows of the grid, read live from the DataGridView.</summary>
    public class GridViewRowCollection : IReadOnlyList<GridViewRowInfo>
    {
        private readonly RadGridView grid;

        internal GridViewRowCollection(RadGridView grid)
        {
            this.grid = grid;
        }

        public int Count => grid.BaseRows.Count - (grid.AllowUserToAddRows ? 1 : 0);

        /// <summary>
        /// Each read wraps the row in a new GridViewRowInfo, so two reads of the same row give
        /// different objects. Telerik keeps one GridViewRowInfo per row.
        /// </summary>
        public GridViewRowInfo this[int index] => new GridViewRowInfo(grid, grid.BaseRows[index]);

        public IEnumerator<GridViewRowInfo> GetEnumerator()
        {
            for (int i = 0; i < Count; i++)
            {
                yield return this[i];
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class GridViewSynchronizationService
    {
        private readonly RadGridView grid;

        internal GridViewSynchronizationService(RadGridView grid)
        {
            this.grid = grid;
        }

        public void BeginDispatch()
        {
            grid.SuspendLayout();
        }

        public void EndDispatch(bool update)
        {
            grid.ResumeLayout(update);
            if (update)
            {
                grid.Invalidate();
            }
        }
    }

    public class GridViewTemplate
    {
        internal GridViewTemplate(RadGridView grid)
        {
            Grid = grid;
        }

        internal RadGridView Grid { get; }

        public GridViewAutoSizeColumnsMode AutoSizeColumnsMode
        {
            get { return Grid.AutoSizeColumnsMode == DataGridViewAutoSizeColumnsMode.Fill ? GridViewAutoSizeColumnsMode.Fill : GridViewAutoSizeColumnsMode.None; }
            set { Grid.AutoSizeColumnsMode = value == GridViewAutoSizeColumnsMode.Fill ? DataGridViewAutoSizeColumnsMode.Fill : DataGridViewAutoSizeColumnsMode.None; }
        }

        public MasterGridViewTemplate MasterTemplate => Grid.MasterTemplate;

        public void BestFitColumns()
        {
            Grid.AutoResizeColumns();
        }
    }

    public class MasterGridViewTemplate : GridViewTemplate
    {
        internal MasterGridViewTemplate(RadGridView grid)
            : base(grid)
        {
            SynchronizationService = new GridViewSynchronizationService(grid);
        }

        public GridViewSynchronizationService SynchronizationService { get; }
    }

    public class GridRowElement : LightVisualElement
    {
        internal GridViewRowInfo RowInfo { get; set; }
    }

    /// <summary>A cell of the grid as an element; the values set while formatting go to the cell's style.</summary>
    public class GridCellElement : LightVisualElement
    {
        internal GridCellElement(GridViewColumn column, GridViewRowInfo row)
        {
            ColumnInfo = column;
            RowInfo = row;
        }

        public GridViewColumn ColumnInfo { get; }

        internal GridViewRowInfo RowInfo { get; }

        public int ColumnIndex => ColumnInfo != null ? ColumnInfo.Column.Index : -1;

        public RadGridView GridControl => ColumnInfo?.Grid;

        public GridViewTemplate ViewTemplate => GridControl?.MasterTemplate;

        public bool IsCurrent => GridControl?.CurrentCell != null && RowInfo != null && GridControl.CurrentCell.RowIndex == RowInfo.Index && GridControl.CurrentCell.ColumnIndex == ColumnIndex;

        public bool IsSelected => GridControl != null && RowInfo?.Row != null && ColumnIndex >= 0 && GridControl[ColumnIndex, RowInfo.Index].Selected;

        public virtual object Value { get; set; }

        public virtual bool IsCompatible(GridViewColumn data, object context)
        {
            return true;
        }

        public virtual void AddEditor(IInputEditor editor)
        {
        }

        public virtual void RemoveEditor(IInputEditor editor)
        {
        }
    }

    public class GridHeaderCellElement : GridCellElement
    {
        internal GridHeaderCellElement(GridViewColumn column)
            : base(column, null)
        {
        }
    }

    public class GridRowHeaderCellElement : GridCellElement
    {
        internal GridRowHeaderCellElement(GridViewRowInfo row)
            : base(null, row)
        {
        }
    }

    public class GridDataCellElement : GridCellElement
    {
        internal GridDataCellElement(GridViewColumn column, GridViewRowInfo row)
            : base(column, row)
        {
        }

        public IInputEditor Editor { get; private set; }

        public override void AddEditor(IInputEditor editor)
        {
            Editor = editor;
        }

        public override void RemoveEditor(IInputEditor editor)
        {
            if (Editor == editor)
            {
                Editor = null;
            }
        }
    }

    /// <summary>A cell of the filter row: its editor's changes set the cell's filter value.</summary>
    public class GridFilterCellElement : GridDataCellElement
    {
        public GridFilterCellElement(GridViewDataColumn column, GridRowElement row)
            : base(column, row?.RowInfo)
        {
        }

        public GridViewFilteringRowInfo FilteringRowInfo => RowInfo as GridViewFilteringRowInfo;

        public override void AddEditor(IInputEditor editor)
        {
            base.AddEditor(editor);
            editor.ValueChanged += Editor_ValueChanged;
        }

        public override void RemoveEditor(IInputEditor editor)
        {
            editor.ValueChanged -= Editor_ValueChanged;
            base.RemoveEditor(editor);
        }

        public override object Value
        {
            get { return base.Value; }
            set
            {
                base.Value = value;
                GridControl?.FilterValueChanged(this);
            }
        }

        private void Editor_ValueChanged(object sender, EventArgs e)
        {
            Value = Editor?.Value;
        }
    }

    public class RadGridViewElement : LightVisualElement
    {
    }

    public class GridViewCreateCellEventArgs : EventArgs
    {
        internal GridViewCreateCellEventArgs(GridViewColumn column, GridRowElement row, Type cellType)
        {
            Column = column;
            Row = row;
            CellType = cellType;
        }

        public GridViewColumn Column { get; }

        public GridRowElement Row { get; }

        public Type CellType { get; set; }

        public GridCellElement CellElement { get; set; }
    }

    public delegate void GridViewCreateCellEventHandler(object sender, GridViewCreateCellEventArgs e);

    /// <summary>The text box of a cell of the filter row; its text is the editor's value.</summary>
    internal class FilterTextBox : TextBox, IInputEditor
    {
        internal FilterTextBox(GridFilterCellElement cell)
        {
            Cell = cell;
        }

        internal GridFilterCellElement Cell { get; }

        public object Value => Text;

        public event EventHandler ValueChanged;

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            ValueChanged?.Invoke(this, e);
        }
    }

    public class CellFormattingEventArgs : EventArgs
    {
        internal CellFormattingEventArgs(GridDataCellElement cellElement)
        {
            CellElement = cellElement;
        }

        public GridDataCellElement CellElement { get; }
    }

    public delegate void CellFormattingEventHandler(object sender, CellFormattingEventArgs e);

    public class ContextMenuOpeningEventArgs : CancelEventArgs
    {
        internal ContextMenuOpeningEventArgs(RadDropDownMenu contextMenu, object provider)
        {
            ContextMenu = contextMenu;
            ContextMenuProvider = provider;
        }

        public RadDropDownMenu ContextMenu { get; }

        public object ContextMenuProvider { get; }
    }

    public delegate void ContextMenuOpeningEventHandler(object sender, ContextMenuOpeningEventArgs e);

    /// <summary>Handles keys for the grid it is given to (RadGridView.GridBehavior); keys it leaves go to the grid.</summary>
    public class BaseGridBehavior
    {
        public RadGridView GridControl { get; internal set; }

        /// <summary>
        /// In this stub every key returns false, so all keys go on to the DataGridView's own
        /// handling. Telerik's BaseGridBehavior is the grid's default behavior and handles the
        /// grid's keys itself, such as navigation.
        /// </summary>
        public virtual bool ProcessKey(KeyEventArgs keys)
        {
            return false;
        }
    }

    /// <summary>
    /// A DataGridView with Telerik's grid members: rows and cells as info objects, formatting events
    /// with cell elements (their colours and padding go to the cell style), a header hit test for
    /// ElementTree, a context menu that ContextMenuOpening can change or cancel, a filter row and a
    /// GridBehavior that sees the keys first.
    /// </summary>
    public class RadGridView : DataGridView
    {
        private readonly GridViewRowCollection rows;
        private readonly MasterGridViewTemplate masterTemplate;
        private readonly RadDropDownMenu contextMenu = new RadDropDownMenu();
        private RootRadElement rootElement;
        private RadGridViewElement gridViewElement;
        private string themeClassName;
        private bool enableSorting = true;
        private bool enableFiltering;
        private BaseGridBehavior gridBehavior;
        private readonly List<FilterTextBox> filterBoxes = new List<FilterTextBox>();
        private int plainHeaderHeight;
        private bool hidingRows;

        public RadGridView()
        {
            rows = new GridViewRowCollection(this);
            masterTemplate = new MasterGridViewTemplate(this);
        }

        internal DataGridViewRowCollection BaseRows => base.Rows;

        public new GridViewRowCollection Rows => rows;

        public MasterGridViewTemplate MasterTemplate => masterTemplate;

        /// <summary>
        /// With no current row this gives a row info with a null Row and Index -1 rather than null.
        /// Telerik gives null there. Each read is a new object.
        /// </summary>
        public new GridViewRowInfo CurrentRow => base.CurrentRow != null ? new GridViewRowInfo(this, base.CurrentRow) : new GridViewRowInfo(this, null);

        public ComponentThemableElementTree ElementTree
        {
            get
            {
                if (rootElement == null)
                {
                    rootElement = new RootRadElement(this);
                    rootElement.ElementTree.HitTest = HitTestElement;
                    gridViewElement = new RadGridViewElement { Host = this };
                    rootElement.Children.Add(gridViewElement);
                }
                return rootElement.ElementTree;
            }
        }

        public RadGridViewElement GridViewElement
        {
            get
            {
                if (gridViewElement == null)
                {
                    ComponentThemableElementTree tree = ElementTree;
                }
                return gridViewElement;
            }
        }

        public virtual string ThemeClassName
        {
            get { return themeClassName ?? GetType().FullName; }
            set { themeClassName = value; }
        }

        public bool AllowAddNewRow
        {
            get { return AllowUserToAddRows; }
            set { AllowUserToAddRows = value; }
        }

        public bool AllowDeleteRow
        {
            get { return AllowUserToDeleteRows; }
            set { AllowUserToDeleteRows = value; }
        }

        public bool AllowColumnReorder
        {
            get { return AllowUserToOrderColumns; }
            set { AllowUserToOrderColumns = value; }
        }

        /// <summary>Allowing edits lifts ReadOnly, as in Telerik, where ReadOnly only switches the Allow... settings off.</summary>
        public bool AllowEditRow
        {
            get { return EditMode != DataGridViewEditMode.EditProgrammatically; }
            set
            {
                EditMode = value ? DataGridViewEditMode.EditOnKeystrokeOrF2 : DataGridViewEditMode.EditProgrammatically;
                ReadOnly &= !value;
            }
        }

        public bool AllowColumnHeaderContextMenu { get; set; } = true;

        /// <summary>
        /// The value is only stored here and nothing reads it. In Telerik it lets the user drag
        /// rows to reorder them.
        /// </summary>
        public bool AllowRowReorder { get; set; }

        /// <summary>Shows the filter row: a text box per column under its header; rows whose cell text does not contain the filter text are hidden.</summary>
        public bool EnableFiltering
        {
            get { return enableFiltering; }
            set
            {
                enableFiltering = value;
                BuildFilterRow();
            }
        }

        public BaseGridBehavior GridBehavior
        {
            get { return gridBehavior; }
            set
            {
                gridBehavior = value;
                if (value != null)
                {
                    value.GridControl = this;
                }
            }
        }

        /// <summary>Raised for each cell of the filter row; the handler may give another cell type or element.</summary>
        public event GridViewCreateCellEventHandler CreateCell;

        /// <summary>
        /// The value is only stored here and changes nothing. In Telerik enabling it shows the
        /// group panel, where columns can be dragged to group the rows.
        /// </summary>
        public bool EnableGrouping { get; set; }

        public bool EnableRadAccessibilityObjects { get; set; }

        public bool EnableSorting
        {
            get { return enableSorting; }
            set
            {
                enableSorting = value;
                foreach (DataGridViewColumn column in Columns)
                {
                    column.SortMode = value ? DataGridViewColumnSortMode.Automatic : DataGridViewColumnSortMode.NotSortable;
                }
            }
        }

        public new GridViewSelectionMode SelectionMode
        {
            get { return base.SelectionMode == DataGridViewSelectionMode.FullRowSelect ? GridViewSelectionMode.FullRowSelect : GridViewSelectionMode.CellSelect; }
            set { base.SelectionMode = value == GridViewSelectionMode.FullRowSelect ? DataGridViewSelectionMode.FullRowSelect : DataGridViewSelectionMode.CellSelect; }
        }

        public new event CellFormattingEventHandler CellFormatting;

        public event CellFormattingEventHandler ViewCellFormatting;

        public event ContextMenuOpeningEventHandler ContextMenuOpening;

        /// <summary>Raised when a cell editor is set up; this DataGridView raises it when editing starts.</summary>
        public event EventHandler CellEditorInitialized;

        public bool BeginEdit()
        {
            return BeginEdit(true);
        }

        /// <summary>Applies the filter row to the rows.</summary>
        protected virtual void OnFilterChanged(object sender, EventArgs e)
        {
            Dictionary<DataGridViewRow, bool> shown = base.Rows.Cast<DataGridViewRow>().ToDictionary(row => row, row => row.IsNewRow || filterBoxes.All(b =>
            {
                string filter = b.Cell.Value as string;
                return string.IsNullOrEmpty(filter) || (Convert.ToString(row.Cells[b.Cell.ColumnIndex].Value) ?? "").IndexOf(filter, StringComparison.CurrentCultureIgnoreCase) >= 0;
            }));
            foreach (DataGridViewRow row in shown.Keys.Where(row => shown[row]))
            {
                row.Visible = true;
            }
            // The current row cannot be hidden: the current cell moves to a row that stays (shown above, as
            // the cell moves on past hidden rows).
            if (CurrentCell != null && !shown[CurrentCell.OwningRow])
            {
                DataGridViewRow stay = shown.Keys.FirstOrDefault(row => shown[row] && !row.IsNewRow);
                CurrentCell = stay?.Cells[CurrentCell.ColumnIndex];
            }
            // Nor can the row at the binding position, which stays where it is when no row is left: the rows are
            // hidden with the binding out of sight.
            hidingRows = true;
            foreach (DataGridViewRow row in shown.Keys.Where(row => !shown[row]))
            {
                row.Visible = false;
            }
            hidingRows = false;
            Invalidate();
        }

        private void BuildFilterRow()
        {
            foreach (FilterTextBox box in filterBoxes)
            {
                box.Cell.RemoveEditor(box);
                Controls.Remove(box);
                box.Dispose();
            }
            filterBoxes.Clear();
            if (plainHeaderHeight > 0)
            {
                ColumnHeadersHeight = plainHeaderHeight;
                plainHeaderHeight = 0;
            }
            if (!enableFiltering)
            {
                return;
            }
            GridRowElement rowElement = new GridRowElement { RowInfo = new GridViewFilteringRowInfo(this) };
            foreach (DataGridViewColumn column in Columns)
            {
                GridViewDataColumn dataColumn = new GridViewDataColumn(this, column);
                GridViewCreateCellEventArgs args = new GridViewCreateCellEventArgs(dataColumn, rowElement, typeof(GridFilterCellElement));
                CreateCell?.Invoke(this, args);
                GridFilterCellElement cell = args.CellElement as GridFilterCellElement ?? (GridFilterCellElement)Activator.CreateInstance(args.CellType, dataColumn, rowElement);
                FilterTextBox box = new FilterTextBox(cell) { BorderStyle = BorderStyle.FixedSingle };
                cell.AddEditor(box);
                filterBoxes.Add(box);
                Controls.Add(box);
            }
            plainHeaderHeight = ColumnHeadersHeight;
            ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            ColumnHeadersHeight = plainHeaderHeight + Font.Height + 8;
            LayoutFilterRow();
        }

        /// <summary>Puts each filter box into the lower part of its column header.</summary>
        private void LayoutFilterRow()
        {
            foreach (FilterTextBox box in filterBoxes)
            {
                int column = box.Cell.ColumnIndex;
                Rectangle header = column >= 0 && column < ColumnCount ? GetCellDisplayRectangle(column, -1, false) : Rectangle.Empty;
                box.Visible = header.Width > 0;
                box.SetBounds(header.X + 1, header.Bottom - Font.Height - 7, Math.Max(0, header.Width - 2), Font.Height + 6);
            }
        }

        protected override void OnColumnWidthChanged(DataGridViewColumnEventArgs e)
        {
            base.OnColumnWidthChanged(e);
            LayoutFilterRow();
        }

        protected override void OnScroll(ScrollEventArgs e)
        {
            base.OnScroll(e);
            LayoutFilterRow();
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            LayoutFilterRow();
        }

        protected override void OnColumnRemoved(DataGridViewColumnEventArgs e)
        {
            base.OnColumnRemoved(e);
            BuildFilterRow();
        }

        /// <summary>Keys go to the GridBehavior first (not while a filter box has the focus).</summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (gridBehavior != null && !filterBoxes.Any(b => b.Focused) && gridBehavior.ProcessKey(new KeyEventArgs(keyData)))
            {
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        public override BindingContext BindingContext => hidingRows ? null : base.BindingContext;

        internal void FilterValueChanged(GridFilterCellElement cell)
        {
            OnFilterChanged(cell, EventArgs.Empty);
        }

        protected override void OnColumnAdded(DataGridViewColumnEventArgs e)
        {
            base.OnColumnAdded(e);
            e.Column.SortMode = enableSorting ? DataGridViewColumnSortMode.Automatic : DataGridViewColumnSortMode.NotSortable;
            if (enableFiltering)
            {
                BuildFilterRow();
            }
        }

        protected override void OnEditingControlShowing(DataGridViewEditingControlShowingEventArgs e)
        {
            base.OnEditingControlShowing(e);
            CellEditorInitialized?.Invoke(this, EventArgs.Empty);
        }

        protected override void OnCellFormatting(DataGridViewCellFormattingEventArgs e)
        {
            base.OnCellFormatting(e);
            // Header and other non-data cells return here, so ViewCellFormatting is raised only
            // for data cells. Telerik raises ViewCellFormatting for header and filter cells as
            // well, and CellFormatting only for data cells.
            if (e.RowIndex < 0 || e.ColumnIndex < 0)
            {
                return;
            }
            GridDataCellElement cell = new GridDataCellElement(new GridViewColumn(this, Columns[e.ColumnIndex]), new GridViewRowInfo(this, base.Rows[e.RowIndex]));
            CellFormattingEventArgs args = new CellFormattingEventArgs(cell);
            ViewCellFormatting?.Invoke(this, args);
            CellFormatting?.Invoke(this, args);
            // Only the back colour (when DrawFill is set), the fore colour and the padding set by
            // the handlers reach the cell. Any other property set on the element, such as its
            // font, is ignored. Telerik applies such settings to the cell element it draws.
            if (cell.DrawFill && !cell.BackColor.IsEmpty)
            {
                e.CellStyle.BackColor = cell.BackColor;
                e.CellStyle.SelectionBackColor = cell.BackColor;
            }
            if (!cell.ForeColor.IsEmpty)
            {
                e.CellStyle.ForeColor = cell.ForeColor;
            }
            if (cell.Padding != Padding.Empty)
            {
                e.CellStyle.Padding = cell.Padding;
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (e.Button != MouseButtons.Right)
            {
                return;
            }
            object provider = HitTestElement(e.Location);
            if (provider is GridHeaderCellElement && !AllowColumnHeaderContextMenu)
            {
                return;
            }
            ContextMenuOpeningEventArgs args = new ContextMenuOpeningEventArgs(contextMenu, provider);
            ContextMenuOpening?.Invoke(this, args);
            // The menu starts with no items, so it opens only after a ContextMenuOpening handler
            // adds some. Telerik's grid fills its context menu with default items, such as copy,
            // paste and sorting, before the event.
            if (!args.Cancel && contextMenu.Items.Count > 0)
            {
                contextMenu.Show(this, e.Location);
            }
        }

        private RadElement HitTestElement(Point point)
        {
            HitTestInfo hit = HitTest(point.X, point.Y);
            switch (hit.Type)
            {
                case DataGridViewHitTestType.ColumnHeader:
                    return new GridHeaderCellElement(new GridViewColumn(this, Columns[hit.ColumnIndex]));
                case DataGridViewHitTestType.RowHeader:
                    return new GridRowHeaderCellElement(new GridViewRowInfo(this, base.Rows[hit.RowIndex]));
                case DataGridViewHitTestType.Cell:
                    return new GridDataCellElement(new GridViewColumn(this, Columns[hit.ColumnIndex]), new GridViewRowInfo(this, base.Rows[hit.RowIndex]));
                default:
                    return null;
            }
        }
    }
}

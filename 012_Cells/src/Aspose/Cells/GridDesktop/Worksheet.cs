/*
 * Wraps one sheet's ISheetData object for the grid control, forwarding most properties and
 * commands to it while keeping view state of its own: the focused cell, the selection list, merged
 * ranges, frozen row and column counts, the first visible row and column with cached pixel
 * offsets, outline groups and auto-filter bookkeeping. Focus and selection helpers check the
 * read-only, locked and merge rules before moving, and when the focused cell changes they invoke
 * the delegate from GridDesktop.cdwm() with the previous location and the new cell. Layout helpers
 * sum row heights and column widths and treat a size of 0 as a hidden row or column. Filter
 * helpers build value lists for combo boxes at header cells and turn the user's ticks back into
 * sheet filter conditions, remembering unchecked values per column in filterHiddenValues.
 * Structural changes can record undo actions on the grid's UndoManager and end by repainting the
 * grid.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using Aspose.Cells.GridDesktop.Data;

namespace Aspose.Cells.GridDesktop
{
    public partial class Worksheet
    {
        #region Fields

        /// <summary>
        /// The underlying sheet object, fixed by the constructor; almost every public property and
        /// command below forwards to one of its methods.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private ISheetData sheetData;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal string auxText1;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal string auxText2;

        /// <summary>
        /// Set by UpdateHasContent; true when either of the sheet collections aqng() or aqpn()
        /// holds at least one entry.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal bool hasContent;

        /// <summary>
        /// Scratch painter shared by every format and text lookup: PrepareCellPainter loads it with
        /// one cell's row, column or cell data before each use, so its contents describe only the
        /// most recent lookup.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private CellPainter cellPainter;

        /// <summary>
        /// Obtained once in the constructor through the sheet's aqmk() chain and reused by
        /// GetCellItem, which loads a fresh jmc context into it before producing each cell's text.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private DrawingContext drawingContext;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Hashtable cellTags;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private GridCommentCollection comments;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private CellControlCollection controls;

        /// <summary>
        /// Created on the first GetCellCaches call; ShiftColumnDataRight and
        /// ApplyColumnCaptionShift move its entries together with the caption, columnData and
        /// hidden-value lists.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private SortedList cellCaches;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private GridCells cells;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private GridPictureCollection pictures;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private GridShapeCollection shapes;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private GridHyperlinkCollection hyperlinks;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private GridValidationCollection validations;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private RowFilterSettings rowFilter;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal bool allCellsReadonly;

        /// <summary>
        /// Stays null until SetColumnCaption first runs; GetColumnCaption treats null as meaning no
        /// captions at all.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private SortedList columnCaptions;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int frozenRows;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int frozenCols;

        /// <summary>
        /// Ordered list of selected ranges; the last entry is the active range that
        /// AddSelectionRange replaces and ExtendSelectionTo edits in place.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private CellRangeCollection selections;

        /// <summary>
        /// Copy of the active selection, or a one-cell range at the focus, saved by ClearSelection
        /// just before the list is emptied.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal CellRange lastClearedSelection;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private GridDesktop grid;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private CellLocation focusedCell;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int firstVisibleRow;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int firstVisibleColumn;

        /// <summary>
        /// Direction of the latest keyboard step, set by the Select...CellRange and
        /// SelectRow...Range helpers; ExtendSelection reads it to decide which axis keeps the old
        /// bounds.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private MoveDirection moveDirection;

        /// <summary>
        /// Merged ranges as this view knows them; AddMergedRange stores copies here and, when
        /// asked, also merges the same area on the sheet.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private CellRangeCollection mergedRanges;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.Data.DataView dataView;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private object dataSource;

        /// <summary>
        /// True only after FillFromDataView has copied a bound view into the cells; DataBind clears
        /// it first, so a bind that throws leaves the sheet unbound.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private bool isDataBound;

        /// <summary>
        /// Size of the row outline band at 20 per step: the group methods set it to (acwn() + 1) *
        /// 20, or to 0 when no row group remains; columnOutlineWidth follows the same rule for
        /// columns.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal int rowOutlineHeight;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal int columnOutlineWidth;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private OutlineGroups rowGroups;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private OutlineGroups columnGroups;

        /// <summary>
        /// Value-to-count map of the column whose list ShowAutoFilterAt opened last;
        /// ApplyValueFilter reads the counts of the values the user unchecks from it.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private IDictionary filterValueCounts;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private ICustomRowCaption customRowCaption;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private ICustomColumnCaption customColumnCaption;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal int startRowIndex = -1;

        /// <summary>
        /// Highest row index of the view; RowsCount is this plus one, so the initial -1 means zero
        /// rows until InitSizeFromSheet or the RowsCount setter runs.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal int lastRowIndex = -1;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal int startColumnIndex = -1;

        /// <summary>
        /// Highest column index of the view; ColumnsCount is this plus one, so -1 means zero
        /// columns.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal int lastColumnIndex = -1;

        /// <summary>
        /// Cached pixel height of the frozen rows, with frozenColsWidth below doing the same for
        /// columns; -1 means not yet computed, and the GetFrozen... getters fill it through
        /// RecalculateFrozenSizes on demand.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int frozenRowsHeight = -1;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int frozenColsWidth = -1;

        /// <summary>
        /// Shifted together with the captions, cell caches and hidden filter values whenever
        /// ShiftColumnDataRight or ApplyColumnCaptionShift runs.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal SortedList columnData = new SortedList();

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string dataMember = string.Empty;

        /// <summary>
        /// Cached width of the columns scrolled out of view between the frozen block and the first
        /// visible column; -1 marks it stale, and firstVisibleRowOffset below does the same for
        /// rows.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int firstVisibleColumnOffset = -1;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int firstVisibleRowOffset = -1;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Color tabColor = Color.FromArgb(192, 192, 192);

        /// <summary>
        /// Keyed by sheet column; each value is a SortedList of the values unchecked in that
        /// column's list, mapped to their row counts, with the blank entry mapped to -1, so
        /// reopening the list can show them unchecked.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal SortedList filterHiddenValues = new SortedList();

        /// <summary>
        /// Entries of the auto-filter list opened last, rebuilt by ShowAutoFilterAt and searched by
        /// GetFilterListItems.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private List<FilterListItem> filterListItems = new List<FilterListItem>();

        /// <summary>
        /// When true, ApplyValueFilter treats a list with every entry checked as clearing the
        /// column's filter rather than storing a value list; ShowAutoFilterAt sets it back to true
        /// each time a list opens.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private bool resetFilterWhenAllChecked = true;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal static NumberType defaultNumberFormatDate = NumberType.Date1;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal static NumberType defaultNumberFormatTime = NumberType.Time5;

        /// <summary>
        /// Static, so one list serves every Worksheet instance; each key joins the sheet's Name, a
        /// StringTable separator, the row, another separator and the column, and marks that cell
        /// read-only while the sheet is not in all-read-only mode.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private static ArrayList readonlyCellKeys = new ArrayList();

        /// <summary>
        /// Also static and keyed the same way; while allCellsReadonly is set it lists the
        /// exceptions, the cells that stay editable.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private static ArrayList editableCellKeys = new ArrayList();

        #endregion

        /// <summary>
        /// Public and writable; InitSizeFromSheet uses these two sizes whenever the sheet reports
        /// no cell block, so a change affects every sheet initialised afterwards.
        /// </summary>
        public static int DEFAULT_ROWSCOUNT = 256;
        public static int DEFAULT_COLUMNSCOUNT = 16;

        /// <summary>
        /// Order matters here: selections must exist before InitFocusedCell runs, because it
        /// appends a one-cell selection at the sheet's active cell.
        /// </summary>
        internal Worksheet(GridDesktop gridDesktop, ISheetData ws)
        {
            this.grid = gridDesktop;
            this.sheetData = ws;
            this.selections = new CellRangeCollection(this, true);
            this.mergedRanges = new CellRangeCollection(this, false);
            this.InitFocusedCell();
            this.rowGroups = new OutlineGroups(this);
            this.columnGroups = new OutlineGroups(this);
            this.InitSizeFromSheet();
            this.cellTags = new Hashtable();
            this.cellPainter = new CellPainter(ws.aqml());
            this.drawingContext = this.sheetData.aqmk().boxo().azqa().achm();
        }

        internal void UpdateHasContent()
        {
            this.hasContent = this.sheetData.aqng().Count > 0 || this.sheetData.aqpn().Count > 0;
        }

        /// <summary>
        /// Parses the sheet's active-cell name, the same value ActiveCell returns, into indices,
        /// focuses that cell and appends a matching one-cell selection; earlier selections are not
        /// cleared, so each call adds one more.
        /// </summary>
        internal void InitFocusedCell()
        {
            int row = 0, col = 0;
            GridCells.CellNameToIndex(this.sheetData.aqpo(), out row, out col);

            this.focusedCell = new CellLocation(row, col);
            this.AppendSelection(new CellRange(row, col, row, col));
        }

        public string Name
        {
            get { return this.sheetData.aqmq(); }
            set { this.sheetData.aqmr(value); }
        }

        /// <summary>
        /// Read by the focus-moving and range-selecting helpers: when false they step over locked
        /// cells, or stay where they are, instead of landing on one.
        /// </summary>
        public bool AllowSelectingLockedCell
        {
            get { return this.sheetData.aqmg().rna(); }
            set { this.sheetData.aqmg().rmu(value); }
        }

        internal Hashtable GetCellTags()
        {
            return this.cellTags;
        }

        /// <summary>
        /// Copies through the underlying sheet object only; the view state kept in this class, such
        /// as merges, selections and frozen counts, is not touched.
        /// </summary>
        public void Copy(Worksheet sourceSheet)
        {
            this.sheetData.aqme(sourceSheet.sheetData);
        }

        public bool IsProtected()
        {
            return this.sheetData.aqor();
        }

        public int Index
        {
            get { return this.sheetData.aqoq(); }
        }

        public GridWorkbook Workbook
        {
            get { return this.grid.cdnk.tte(); }
        }

        /// <summary>
        /// Created on first access and cached; Controls, Cells, Pictures, Shapes, Hyperlinks,
        /// Validations and RowFilter follow the same pattern, while PivotTables builds a new
        /// wrapper on every read.
        /// </summary>
        public GridCommentCollection Comments
        {
            get
            {
                if (this.comments == null)
                    this.comments = new GridCommentCollection(this, this.sheetData.aqof());

                return this.comments;
            }
        }

        public CellControlCollection Controls
        {
            get
            {
                if (this.controls == null)
                    this.controls = new CellControlCollection(this);
                return this.controls;
            }
        }

        internal SortedList GetCellCaches()
        {
            if (this.cellCaches == null)
                this.cellCaches = new SortedList();

            return this.cellCaches;
        }

        public GridCells Cells
        {
            get
            {
                if (this.cells == null)
                    this.cells = new GridCells(this, this.sheetData.aqml());

                return this.cells;
            }
        }

        /// <summary>
        /// An absent cell counts as having the default context, so empty positions return true.
        /// </summary>
        internal bool IsCellContextDefault(RowData row, int colindex)
        {
            Cell cell = row.xzd(colindex);
            if (cell == null)
                return true;

            return cell.akww.aeol == Context2.None;
        }

        public void UnFreezePanes()
        {
            this.sheetData.aqnd();
        }

        /// <summary>
        /// The same value InitFocusedCell parses when the worksheet is constructed.
        /// </summary>
        public string ActiveCell
        {
            get { return this.sheetData.aqpo(); }
            set { this.sheetData.aqna(value); }
        }

        public bool GridlinesVisible
        {
            get { return this.sheetData.aqmt(); }
            set { this.sheetData.aqmr(value); }
        }

        public bool DisplayZeros
        {
            get { return this.sheetData.aqmz(); }
            set { this.sheetData.aqmy(value); }
        }

        public bool DisplayRightToLeft
        {
            get { return this.sheetData.aqna(); }
            set { this.sheetData.aqmz(value); }
        }

        public bool OutlineShown
        {
            get { return this.sheetData.aqms(); }
            set { this.sheetData.aqna(value); }
        }

        public bool Selected
        {
            get { return this.sheetData.aqnb(); }
            set { this.sheetData.aqms(value); }
        }

        /// <summary>
        /// After the sheet records the panes, the cached frozen pixel sizes are recomputed from
        /// FrozenRows and FrozenCols so later layout reads fresh totals.
        /// </summary>
        public void FreezePanes(string cellName, int freezedRows, int freezedColumns)
        {
            this.sheetData.aqme(cellName, freezedRows, freezedColumns);
            this.RecalculateFrozenSizes();
        }

        /// <summary>
        /// Sums sizes from index 0 up to the frozen count: two frozen rows of heights 20 and 15
        /// give 35, and zero frozen rows give 0, which also replaces the -1 not-computed marker.
        /// </summary>
        internal void RecalculateFrozenSizes()
        {
            this.frozenRowsHeight = 0;
            for (int i = 0; i < this.FrozenRows; i++)
            {
                this.frozenRowsHeight += this.GetRowHeight(i);
            }

            this.frozenColsWidth = 0;
            for (int j = 0; j < this.FrozenCols; j++)
            {
                this.frozenColsWidth += this.GetColumnWidth(j);
            }
        }

        /// <summary>
        /// Computes on the first call; SetFrozenRows, SetFrozenCols and both FreezePanes overloads
        /// refresh the cache afterwards.
        /// </summary>
        internal int GetFrozenRowsHeight()
        {
            if (this.frozenRowsHeight == -1)
                this.RecalculateFrozenSizes();
            return this.frozenRowsHeight;
        }

        internal int GetFrozenColsWidth()
        {
            if (this.frozenColsWidth == -1)
                this.RecalculateFrozenSizes();
            return this.frozenColsWidth;
        }

        public void FreezePanes(int row, int column, int freezedRows, int freezedColumns)
        {
            this.sheetData.aqme(row, column, freezedRows, freezedColumns);
            this.RecalculateFrozenSizes();
        }

        public bool GetFreezedPanes(out int row, out int column, out int freezedRows, out int freezedColumns)
        {
            return this.sheetData.aqme(out row, out column, out freezedRows, out freezedColumns);
        }

        public GridPictureCollection Pictures
        {
            get
            {
                if (this.pictures == null)
                    this.pictures = new GridPictureCollection(this, this.sheetData.aqog());

                return this.pictures;
            }
        }

        public GridShapeCollection Shapes
        {
            get
            {
                if (this.shapes == null)
                    this.shapes = new GridShapeCollection(this.sheetData.aqol());

                return this.shapes;
            }
        }

        /// <summary>
        /// Goes through the properties rather than the fields, so any of the three collections not
        /// yet created is built before SyncInnerList runs on it.
        /// </summary>
        internal void ReleaseDrawingObjects()
        {
            this.Shapes.SyncInnerList();
            this.Pictures.SyncInnerList();
            this.Hyperlinks.SyncInnerList();
        }

        public GridHyperlinkCollection Hyperlinks
        {
            get
            {
                if (this.hyperlinks == null)
                    this.hyperlinks = new GridHyperlinkCollection(this.sheetData.aqnl());

                return this.hyperlinks;
            }
        }

        public GridValidationCollection Validations
        {
            get
            {
                if (this.validations == null)
                {
                    this.validations = new GridValidationCollection(this, this.sheetData.aqos());
                }
                return this.validations;
            }
        }

        #region AutoFilter

        public RowFilterSettings RowFilter
        {
            get
            {
                if (this.rowFilter == null)
                    this.rowFilter = new RowFilterSettings(this);
                return this.rowFilter;
            }
        }

        /// <summary>
        /// Sets the sheet's auto-filter range to one row covering startColumn through endColumn,
        /// then switches the row filter view on.
        /// </summary>
        public void AddAutoFilter(int row, int startColumn, int endColumn)
        {
            CellReference autoFilter = this.sheetData.aqnp();
            autoFilter.bons(row, startColumn, endColumn);
            this.RowFilter.EnableAutoFilter = true;
        }

        /// <summary>
        /// Turns the row filter on only when booi() of the sheet's auto-filter reports a positive
        /// count; it never turns the filter off.
        /// </summary>
        internal void EnableRowFilterIfRowsExist()
        {
            if (this.sheetData.aqnp().booi() > 0)
            {
                this.RowFilter.EnableAutoFilter = true;
            }
        }

        /// <summary>
        /// Converts a sheet column into a field index relative to the filter range's first column,
        /// avch: with a range starting at column 2, column 5 becomes field 3. The criteria then
        /// follow ApplyColumnFilter's comma rule.
        /// </summary>
        public void FilterString(int column, string criteria)
        {
            int col = column - this.sheetData.aqnp().book().avch;
            this.ApplyColumnFilter(col, criteria);
        }

        /// <summary>
        /// Reapplies the sheet's filter, repaints, and then hands the rows left visible to the grid
        /// through RefreshFilteredRows.
        /// </summary>
        public void RefreshFilter()
        {
            this.sheetData.aqnp().bood();
            this.GridDesktop.Invalidate();
            this.RefreshFilteredRows();
        }

        /// <summary>
        /// Collects the indices of rows in the filter range for which xzh() is false and passes
        /// them to GridDesktop.cdwb as one array. avcf and avcg bound the rows, as
        /// ClearMergedRangesFromSheet passes them to CellRange as start and end row.
        /// </summary>
        private void RefreshFilteredRows()
        {
            int i, end;
            List<int> visibleRows = new List<int>();
            int start;

            RowList rows = this.sheetData.aqml().acke();
            end = this.sheetData.aqnp().book().avcg;
            start = this.sheetData.aqnp().book().avcf;
            // When the range spans a single row, the scan continues up to aclk() of the sheet
            // cells instead of stopping at that row.
            if (end == start)
            {
                end = this.sheetData.aqml().aclk();
            }

            for (i = start; i <= end; i++)
            {
                if (!rows[i].xzh())
                    visibleRows.Add(i);
            }

            this.GridDesktop.cdwb(visibleRows.ToArray());
        }

        /// <summary>
        /// Besides removing the sheet's filter, forgets the hidden values of every column and
        /// switches the row filter view off.
        /// </summary>
        public void RemoveAutoFilter()
        {
            this.sheetData.aqnr();
            this.filterHiddenValues.Clear();
            this.RowFilter.EnableAutoFilter = false;
        }

        /// <summary>
        /// fieldIndex is relative to the filter range, but hidden values are keyed by sheet column,
        /// so the range's first column is added back: field 1 of a range starting at column 3
        /// clears key 4.
        /// </summary>
        public void ResetFilter(int fieldIndex)
        {
            this.sheetData.aqnp().boof()[fieldIndex].afzo(dym.None);
            int startIndex = this.sheetData.aqnp().book().avch + fieldIndex;
            this.filterHiddenValues.Remove(startIndex);
        }

        /// <summary>
        /// Inclusive at both ends; each field is reset exactly as ResetFilter does it.
        /// </summary>
        public void ResetFilters(int startFieldIndex, int endFildIndex)
        {
            for (int i = startFieldIndex; i <= endFildIndex; i++)
            {
                this.sheetData.aqnp().boof()[i].afzo(dym.None);
                int startIndex = this.sheetData.aqnp().book().avch + i;
                this.filterHiddenValues.Remove(startIndex);
            }
        }

        /// <summary>
        /// Clears the sheet filter's caches through boob() and the hidden values of every column.
        /// </summary>
        internal void ClearRowFilterCaches()
        {
            this.sheetData.aqnp().boob();
            this.filterHiddenValues.Clear();
        }

        /// <summary>
        /// Sets the range to startcolumn through startcolumn + n - 1 on startrow, then gives field
        /// i the i-th criterion and operator. filterOperatorTypes needs at least n entries, and
        /// each GridFilterOperatorType is cast to ConditionOperator through int, so the two enums
        /// must share numeric values.
        /// </summary>
        public void AddCustomFilter(int startrow, int startcolumn, object[] critiras, GridFilterOperatorType[] filterOperatorTypes)
        {
            int n = critiras.Length;
            this.sheetData.aqnp().bons(startrow, startcolumn, startcolumn + n - 1);

            for (int i = 0; i < n; i++)
            {
                int filterType = (int)filterOperatorTypes[i];
                this.sheetData.aqnp().bons(i, (ConditionOperator)filterType, critiras[i]);
            }
        }

        /// <summary>
        /// critira is split on ';'. Each part is four characters, a sheet column number, '=' and
        /// the criterion; the criterion is trimmed, and its quotes are dropped when it is
        /// quoted.
        /// </summary>
        public void AddCustomFilter(int row, string critira)
        {
            int n;
            int[] fieldIndexList;

            // Split always yields at least one part; an empty string gives one part with no '=',
            // and ParseFilterCriterion's Substring call then throws ArgumentOutOfRangeException.
            string[] criteriaList = critira.Split(new char[] { ';' });
            n = criteriaList.Length;

            fieldIndexList = new int[n];
            string[] cris = new string[n];
            for (int i = 0; i < n; i++)
            {
                this.ParseFilterCriterion(criteriaList[i], fieldIndexList, i, cris);
            }

            // The range runs from the first part's column to the last part's, so parts must be
            // listed left to right; fields are then relative to the first, e.g. parts for columns
            // 2 and 5 give range 2..5 and fields 0 and 3.
            this.sheetData.aqnp().bons(row, fieldIndexList[0], fieldIndexList[n - 1]);

            for (int i = 0; i < n; i++)
            {
                string criteria = cris[i];
                this.ApplyColumnFilter(fieldIndexList[i] - fieldIndexList[0], criteria);
            }
        }

        /// <summary>
        /// A criterion containing a comma becomes a values filter: each comma-separated piece,
        /// untrimmed, becomes an Equal condition, so "a,b" gives two items, and the filter type is
        /// set before the list is attached. A criterion without a comma goes unchanged to bonx.
        /// </summary>
        private void ApplyColumnFilter(int fieldIndex, string criteria)
        {
            string[] values = criteria.Split(new char[] { ',' });
            int n = values.Length;
            if (n >= 2)
            {
                cjs filter = this.sheetData.aqnp().boof()[fieldIndex];

                fwy filters = new fwy(filter);
                filters.bayz(false);
                for (int i = 0; i < n; i++)
                {
                    fas item = new fas(filter);
                    item.awez((object)values[i]);
                    item.awez(ConditionOperator.Equal);
                    filters.bayz(item);
                }
                filter.afzo(dym.Values);
                filter.afzo((object)filters);
                return;
            }

            this.sheetData.aqnp().bonx(fieldIndex, criteria);
        }

        /// <summary>
        /// Throws DataTypeException when the text after the first four characters is not an
        /// integer; a part with no '=' or fewer than four characters before it throws
        /// ArgumentOutOfRangeException from Substring instead. For a part of four characters, then
        /// 12, then = "Red", it stores column 12 and criterion Red.
        /// </summary>
        private void ParseFilterCriterion(string criteria, int[] fieldIndexList, int fieldListIndex, string[] cris)
        {
            int n = criteria.IndexOf('=');
            string s = criteria.Substring(0, n);
            s = s.Substring(4);

            int colIndex = 0;
            try
            {
                colIndex = int.Parse(s);
            }
            catch (Exception)
            {
                throw new DataTypeException(LoadErrorKind.Formula, StringTable.buhs(-1669396710));
            }

            fieldIndexList[fieldListIndex] = colIndex;

            string cri = criteria.Substring(n + 1);
            cri = cri.Trim();
            // Both quotes are needed; Math.Max keeps a lone quote of length 1 from producing a
            // negative length, so it yields an empty criterion.
            if (cri.StartsWith("\"") && cri.EndsWith("\""))
            {
                cri = cri.Substring(1, Math.Max(0, cri.Length - 2));
            }
            cris[fieldListIndex] = cri;
        }
        #endregion

        public bool Visible
        {
            get { return this.sheetData.aqny(); }
            set { this.sheetData.aqnu(value); }
        }

        /// <summary>
        /// Setting true hides the sheet with apr.VeryHidden; setting false acts only while the
        /// sheet is very hidden and then makes it visible, so a merely hidden sheet stays hidden.
        /// </summary>
        public bool IsVeryHidden
        {
            get { return this.sheetData.aqnz(); }
            set
            {
                if (value)
                    this.sheetData.aqme(apr.VeryHidden);
                else if (this.sheetData.aqnz())
                    this.sheetData.aqnu(true);
            }
        }

        public void MoveTo(int index)
        {
            this.sheetData.aqmy(index);
        }

        /// <summary>
        /// Forwards to the value stored on the sheet, which is separate from the firstVisibleRow
        /// field used by GetFirstVisibleRow and SetFirstVisibleRow; FirstVisibleColumn below works
        /// the same way.
        /// </summary>
        public int FirstVisibleRow
        {
            get { return this.sheetData.aqow(); }
            set { this.sheetData.aqmz(value); }
        }

        public int FirstVisibleColumn
        {
            get { return this.sheetData.aqox(); }
            set { this.sheetData.aqna(value); }
        }

        /// <summary>
        /// The setter stores the value, passes it to the grid through cdwc and repaints; pixel
        /// helpers such as GetFocusedCellPixelX scale by Zoom / 100 with integer division.
        /// </summary>
        public int Zoom
        {
            get { return this.sheetData.aqoy(); }
            set
            {
                this.sheetData.aqms(value);
                this.GridDesktop.cdwc(value);
                this.GridDesktop.Invalidate();
            }
        }

        public Color TabColor
        {
            get { return this.sheetData.aqpd(); }
            set { this.sheetData.aqme(value); }
        }

        public void ClearComments()
        {
            this.sheetData.aqoc();
        }

        public string CodeName
        {
            get { return this.sheetData.aqpg(); }
        }

        public byte[] BackgroundImage
        {
            get { return this.sheetData.aqpl(); }
            set { this.sheetData.aqme(value); }
        }

        public object CalculateFormula(string formula)
        {
            return this.sheetData.aqnb(formula);
        }

        public void SetProtect()
        {
            this.sheetData.aqmr(ap.All);
        }

        public void UnProtect()
        {
            this.sheetData.aqop();
        }

        #region AutoFit

        public void AutoFitColumn(int columnIndex, int firstRow, int lastRow)
        {
            this.sheetData.aqme(columnIndex, firstRow, lastRow);
        }

        public void AutoFitColumn(int columnIndex)
        {
            this.sheetData.aqmt(columnIndex);
        }

        public void AutoFitColumns()
        {
            this.sheetData.aqnm();
        }

        public void AutoFitColumns(int firstColumn, int lastColumn)
        {
            this.sheetData.aqme(firstColumn, lastColumn);
        }

        public void AutoFitColumns(int firstRow, int firstColumn, int lastRow, int lastColumn)
        {
            this.sheetData.aqmr(firstRow, firstColumn, lastRow, lastColumn);
        }

        public void AutoFitRows()
        {
            this.sheetData.aqnn();
        }

        public void AutoFitRowsMerged()
        {
            this.sheetData.aqmr(new fqa() { ceqj = true });
        }

        internal void SelectFocusedLockedAware()
        {
            fqa options = new fqa();
            options.azfd(true);
            this.sheetData.aqmr(options);
        }

        public void AutoFitRow(int rowIndex)
        {
            this.sheetData.aqmw(rowIndex);
        }

        public void AutoFitRow(int rowIndex, int firstColumn, int lastColumn)
        {
            this.sheetData.aqmr(rowIndex, firstColumn, lastColumn);
        }

        public void AutoFitRow(int startRow, int endRow, int startColumn, int endColumn)
        {
            this.sheetData.aqmt(startRow, endRow, startColumn, endColumn);
        }

        public void AutoFitRows(int startRow, int endRow)
        {
            this.sheetData.aqmr(startRow, endRow);
        }

        #endregion

        #region Readonly

        internal bool IsAllCellsReadonly()
        {
            return this.allCellsReadonly;
        }

        /// <summary>
        /// Enters all-read-only mode and empties editableCellKeys; because that list is static, the
        /// editable exceptions of every sheet are dropped.
        /// </summary>
        public void SetAllCellsReadonly()
        {
            this.allCellsReadonly = true;
            ResetReadonlyCells();
        }

        /// <summary>
        /// Leaves all-read-only mode and empties the static readonlyCellKeys list, so no cell on
        /// any sheet stays individually read-only.
        /// </summary>
        public void SetAllCellsEditable()
        {
            this.allCellsReadonly = false;
            ApplyReadonlyToAllCells();
        }

        /// <summary>
        /// Returns string.Empty until some caption has been set; after that a column without a
        /// caption gives null, because the SortedList indexer returns null for a missing key.
        /// </summary>
        public string GetColumnCaption(int column)
        {
            if (this.columnCaptions == null)
                return string.Empty;

            return (string)this.columnCaptions[column];
        }

        public void SetColumnCaption(int column, string caption)
        {
            if (this.columnCaptions == null)
                this.columnCaptions = new SortedList();

            this.columnCaptions[column] = caption;
        }

        public GridPivotTableCollection PivotTables
        {
            get { return new GridPivotTableCollection(this.sheetData.aqmn()); }
        }

        internal static void ApplyReadonlyToAllCells()
        {
            readonlyCellKeys.Clear();
        }

        internal static void ResetReadonlyCells()
        {
            editableCellKeys.Clear();
        }

        /// <summary>
        /// Looks the cell up in editableCellKeys; GetIsReadonly consults it only in all-read-only
        /// mode, where presence means the cell stays editable.
        /// </summary>
        internal bool IsCellReadonlyFlag(int row, int column)
        {
            string key = this.Name + StringTable.buhs(-1669473585) + row.ToString() + StringTable.buhs(-1669527345) + column.ToString();
            return editableCellKeys.Contains(key);
        }

        /// <summary>
        /// With add true records the cell as an editable exception; with add false removes it, and
        /// ArrayList.Remove does nothing when the key is absent.
        /// </summary>
        internal void SetCellReadonlyKey(int row, int column, bool add)
        {
            string key = this.Name + StringTable.buhs(-1669473585) + row.ToString() + StringTable.buhs(-1669527345) + column.ToString();
            if (add)
            {
                // Each cell is stored at most once, so a single Remove clears its key.
                if (!editableCellKeys.Contains(key))
                    editableCellKeys.Add(key);
                return;
            }
            editableCellKeys.Remove(key);
        }

        /// <summary>
        /// Read-only test used while the sheet is not in all-read-only mode.
        /// </summary>
        internal bool HasReadonlyCellKey(int row, int column)
        {
            string key = this.Name + StringTable.buhs(-1669473585) + row.ToString() + StringTable.buhs(-1669527345) + column.ToString();
            return readonlyCellKeys.Contains(key);
        }

        /// <summary>
        /// Counterpart of SetCellReadonlyKey for the normal mode, adding the cell to or removing it
        /// from readonlyCellKeys.
        /// </summary>
        internal void UpdateReadonlyCellKey(int row, int column, bool add)
        {
            string key = this.Name + StringTable.buhs(-1669473585) + row.ToString() + StringTable.buhs(-1669527345) + column.ToString();
            if (add)
            {
                // Same rule as SetCellReadonlyKey: each cell is stored at most once.
                if (!readonlyCellKeys.Contains(key))
                    readonlyCellKeys.Add(key);
                return;
            }
            readonlyCellKeys.Remove(key);
        }

        /// <summary>
        /// Two modes: with all cells read-only a cell is read-only unless listed in
        /// editableCellKeys; otherwise it is read-only only when listed in readonlyCellKeys. Sheet
        /// protection is not consulted here; IsCellReadonly adds that check.
        /// </summary>
        public bool GetIsReadonly(int row, int column)
        {
            if (this.IsAllCellsReadonly())
                return !this.IsCellReadonlyFlag(row, column);

            return this.HasReadonlyCellKey(row, column);
        }

        /// <summary>
        /// Writes to whichever list the current mode reads, inverting value in all-read-only mode,
        /// so marking a cell not read-only there adds it as an exception. Each later mode switch
        /// empties the list the new mode reads.
        /// </summary>
        public void SetIsReadonly(int row, int column, bool value)
        {
            if (this.IsAllCellsReadonly())
            {
                this.SetCellReadonlyKey(row, column, !value);
                return;
            }
            this.UpdateReadonlyCellKey(row, column, value);
        }

        #endregion

        public GridDesktop GridDesktop
        {
            get { return this.grid; }
        }

        /// <summary>
        /// Stored as lastColumnIndex, so setting 0 stores -1; the setter changes only the view's
        /// count, not the sheet's cells.
        /// </summary>
        public int ColumnsCount
        {
            get { return this.lastColumnIndex + 1; }
            set { this.lastColumnIndex = value - 1; }
        }

        public int RowsCount
        {
            get { return this.lastRowIndex + 1; }
            set { this.lastRowIndex = value - 1; }
        }

        /// <summary>
        /// Raises the last column index to column only when column is larger and below 1023, never
        /// lowering it; EnsureRowIndex does the same for rows below 1048575.
        /// </summary>
        internal void EnsureColumnIndex(int column)
        {
            if (this.lastColumnIndex < column && column < 1023)
                this.lastColumnIndex = column;
        }

        internal void EnsureRowIndex(int row)
        {
            if (this.lastRowIndex < row && row < 1048575)
                this.lastRowIndex = row;
        }

        public int FrozenRows
        {
            get { return this.frozenRows; }
            set { this.SetFrozenRows(value, true); }
        }

        /// <summary>
        /// Negative counts are ignored and counts above RowsCount are cut to RowsCount, so 300 on a
        /// 256-row view freezes 256. An undo action with the old and requested counts is recorded
        /// only when addToUndo and the grid's EnableUndo are both true; then the frozen height, the
        /// row offset cache and the grid are refreshed.
        /// </summary>
        internal void SetFrozenRows(int rows, bool addToUndo)
        {
            if (rows < 0)
                return;

            int oldRows = this.frozenRows;
            if (this.RowsCount < rows)
                this.frozenRows = this.RowsCount;
            else
                this.frozenRows = rows;

            if (addToUndo && this.grid.EnableUndo)
            {
                fbv action = fbv.awmz(this, true, oldRows, rows);
                this.grid.UndoManager.cebz(action);
            }

            this.RecalculateFrozenSizes();
            this.InvalidateRowCache();
            this.grid.cdwx();
            this.grid.Invalidate();
        }

        public int FrozenCols
        {
            get { return this.frozenCols; }
            set { this.SetFrozenCols(value, true); }
        }

        /// <summary>
        /// Same steps as SetFrozenRows for columns, clamped to ColumnsCount, with false passed to
        /// fbv.awmz where the row version passes true.
        /// </summary>
        internal void SetFrozenCols(int cols, bool addToUndo)
        {
            if (cols < 0)
                return;

            int oldCols = this.frozenCols;
            if (this.ColumnsCount < cols)
                this.frozenCols = this.ColumnsCount;
            else
                this.frozenCols = cols;

            if (addToUndo && this.grid.EnableUndo)
            {
                fbv action = fbv.awmz(this, false, oldCols, cols);
                this.grid.UndoManager.cebz(action);
            }

            this.RecalculateFrozenSizes();
            this.InvalidateColumnCache();
            this.grid.cdwx();
            this.grid.Invalidate();
        }

        /// <summary>
        /// Negative indices return GridRow.DEFAULT_HEIGHT without asking the sheet; elsewhere a
        /// height of 0 is how the helpers recognise a hidden row.
        /// </summary>
        internal int GetRowHeight(int row)
        {
            if (row < 0)
                return GridRow.DEFAULT_HEIGHT;

            return this.sheetData.aqml().ackz(row);
        }

        /// <summary>
        /// Negative indices return GridColumn.DEFAULT_WIDTH; a width of 0 marks a hidden column for
        /// the navigation and layout helpers.
        /// </summary>
        internal int GetColumnWidth(int column)
        {
            if (column < 0)
                return GridColumn.DEFAULT_WIDTH;

            return this.sheetData.aqml().aclb(column);
        }

        #region Cell formatting

        /// <summary>
        /// Wraps the resolved format in a new Style, so the result is never null.
        /// </summary>
        internal Style GetCellStyle(RowData row, int rowIndex, int column)
        {
            return new Style(this.GetCellFormat(row, rowIndex, column));
        }

        /// <summary>
        /// Loads the shared painter for the cell, lets Cell.akxd resolve its format, then runs the
        /// flag overload with FlagCode.Protection and a fixed mask, and returns the painter's cceo
        /// format.
        /// </summary>
        internal CellFormat GetCellFormat(RowData row, int rowIndex, int column)
        {
            this.PrepareCellPainter(row, rowIndex, column);
            Cell.akxd(this.cellPainter);
            Cell.akxd(this.cellPainter, FlagCode.Protection, -196609);
            return this.cellPainter.cceo;
        }

        /// <summary>
        /// Resolves the format as GetCellFormat does; an empty position yields a CellItem carrying
        /// only that format, while an existing cell also gets its alad() value and text built
        /// through the drawing context, loaded first with a jmc context for this row and column.
        /// </summary>
        internal CellItem GetCellItem(RowData row, int rowIndex, int column)
        {
            Cell cell = this.PrepareCellPainter(row, rowIndex, column);
            Cell.akxd(this.cellPainter);
            Cell.akxd(this.cellPainter, FlagCode.Protection, -196609);
            CellFormat format = this.cellPainter.cceo;
            if (cell == null)
                return new CellItem(format);

            ccg context = new jmc(this.sheetData.aqml(), rowIndex, column, this.cellPainter.cceo, this.cellPainter.ccen && this.cellPainter.ccek == 15);
            this.drawingContext.amgv(context);
            return new CellItem(format, cell.alad(), Cell.akxd(cell.akww.aeot(), this.drawingContext, format, this.sheetData.aqml(), false));
        }

        /// <summary>
        /// Without row data the painter is set from rowIndex and column alone; with row data it
        /// takes row.xyr and then either the cell's akww or, for an absent cell, the column index.
        /// Returns the cell, or null when there is none.
        /// </summary>
        private Cell PrepareCellPainter(RowData row, int rowIndex, int column)
        {
            Cell cell = null;
            if (row == null)
            {
                this.cellPainter.ccer(rowIndex);
                this.cellPainter.cces(column);
            }
            else
            {
                this.cellPainter.ccer(row.xyr);
                cell = row.xzd(column);
                if (cell == null)
                    this.cellPainter.cces(column);
                else
                    this.cellPainter.cces(cell.akww);
            }
            return cell;
        }

        /// <summary>
        /// Fetches the row data with bwfx(row, true, true, true) and delegates to the overload
        /// below.
        /// </summary>
        internal object GetCellValue(int row, int column)
        {
            RowData rowData = this.GetSheetData().aqml().acke().bwfx(row, true, true, true);
            return this.GetCellValue(rowData, row, column);
        }

        /// <summary>
        /// Null when the row data or the cell is missing; otherwise akzb() when akxn() holds and
        /// alad() when it does not.
        /// </summary>
        internal object GetCellValue(RowData row, int rowIndex, int column)
        {
            Cell cell = null;
            if (row == null)
                return null;

            cell = row.xzd(column);
            if (cell == null)
                return null;

            if (cell.akxn())
                return cell.akzb();

            return cell.alad();
        }

        internal string GetCellText(RowData row, int rowIndex, int column)
        {
            return this.GetCellItem(row, rowIndex, column).bwqg();
        }

        /// <summary>
        /// Looks up painter.ccep by key; when the item exists and anrm returns a list for the
        /// bounds, the item itself is appended last. Returns null when the key is absent or anrm
        /// returns null.
        /// </summary>
        internal ArrayList GetHitItems(CellPainter painter, RectangleF bounds, string key)
        {
            dmt item = (dmt)painter.ccep[key];
            if (item != null)
            {
                ArrayList list = item.anrm(bounds);
                if (list != null)
                    list.Add(item);
                return list;
            }
            return null;
        }

        internal GridFont GetCellFont(RowData row, int rowIndex, int column)
        {
            Style style = this.GetCellStyle(row, rowIndex, column);
            if (style != null)
                return style.Font;
            return null;
        }

        #endregion

        #region Focus

        /// <summary>
        /// True only when both focus indices are non-negative and below ColumnsCount and RowsCount;
        /// column 16 on a 16-column view is already outside.
        /// </summary>
        public bool IsCellFocused()
        {
            int column = this.focusedCell.Column;
            int row = this.focusedCell.Row;
            if (column > -1)
            {
                if (row > -1 && column < this.ColumnsCount)
                    return row < this.RowsCount;
            }
            return false;
        }

        /// <summary>
        /// Null when no valid cell is focused.
        /// </summary>
        public GridCell GetFocusedCell()
        {
            return this.GetFocusedCellOrNull();
        }

        internal GridCell GetFocusedCellOrNull()
        {
            if (!this.IsCellFocused())
                return null;

            return this.Cells[this.focusedCell.Row, this.focusedCell.Column];
        }

        /// <summary>
        /// The offset passed by reference starts empty, and whatever the grid writes into it is
        /// discarded.
        /// </summary>
        public CellLocation GetCellLocationByClientPoint(Point clientPoint)
        {
            Point offset = Point.Empty;
            return this.grid.cdwb(clientPoint.X, clientPoint.Y, ref offset);
        }

        public CellLocation GetFocusedCellLocation()
        {
            return this.focusedCell;
        }

        /// <summary>
        /// Public focus change: clears the selection first (canPrint), selects the new cell or its
        /// merge (arje) and passes the row and column to cdwy and cdwx (arjd). canAnnotate stays
        /// false, so a locked cell is refused.
        /// </summary>
        public void SetFocusedCell(CellLocation cellLocation)
        {
            PermissionFlags flags = new PermissionFlags();
            flags.canPrint = true;
            flags.arjd = true;
            flags.arje = true;
            this.SetFocusedCellCore(cellLocation, flags);
        }

        internal void SetFocusedCellCore(CellLocation cellLocation, PermissionFlags flags)
        {
            this.SetFocusedCellInternal(cellLocation, flags);
        }

        /// <summary>
        /// Locations at or beyond RowsCount or ColumnsCount are ignored silently; negative indices
        /// are not checked here. A locked cell is refused unless flags.canAnnotate is set. The
        /// steps run in order: clear, move, select, invoke the cdwm() delegate when the location
        /// changed, then call cdwy and cdwx.
        /// </summary>
        internal void SetFocusedCellInternal(CellLocation cellLocation, PermissionFlags flags)
        {
            if (cellLocation.Column < this.ColumnsCount && cellLocation.Row < this.RowsCount)
            {
                if (this.IsCellLockedFocus(cellLocation.Row, cellLocation.Column) && !flags.canAnnotate)
                    return;

                if (flags.canPrint)
                    this.ClearSelection();

                CellLocation previous = this.focusedCell;
                this.focusedCell = cellLocation;

                if (flags.arje)
                {
                    CellRange single = new CellRange(this.focusedCell.Row, this.focusedCell.Column, this.focusedCell.Row, this.focusedCell.Column);
                    CellRange merged = this.GetMergedRangeOf(this.focusedCell);
                    this.AppendSelection(merged != null ? merged : single);
                }

                if (previous != cellLocation && this.GridDesktop.cdwm() != null)
                {
                    GridCell cell = this.Cells[this.focusedCell.Row, this.focusedCell.Column];
                    CellEventArgs args = new CellEventArgs(previous, cell);
                    this.GridDesktop.cdwm().Invoke(this.GridDesktop, args);
                }

                if (flags.arjd)
                {
                    this.GridDesktop.cdwy(cellLocation.Row);
                    this.GridDesktop.cdwx(cellLocation.Column);
                }
            }
        }

        /// <summary>
        /// Selection-building variant: appends the new cell or its merge without clearing earlier
        /// selections, lets the caller decide whether locked cells are allowed, and skips cdwy and
        /// cdwx.
        /// </summary>
        internal void SetFocusedCellSelecting(CellLocation cellLocation, bool allowLocked)
        {
            PermissionFlags flags = new PermissionFlags();
            flags.arje = true;
            flags.canAnnotate = allowLocked;
            this.SetFocusedCellCore(cellLocation, flags);
        }

        internal void SetFocusedCellSelecting(int row, int column, bool allowLocked)
        {
            this.SetFocusedCellSelecting(new CellLocation(row, column), allowLocked);
        }

        /// <summary>
        /// Same as SetFocusedCellSelecting with locked cells refused.
        /// </summary>
        internal void FocusCell(CellLocation cellLocation)
        {
            this.SetFocusedCellSelecting(cellLocation, false);
        }

        internal void FocusCell(int row, int column)
        {
            this.FocusCell(new CellLocation(row, column));
        }

        /// <summary>
        /// All flags left false: only the focus moves and the delegate fires; the selection is
        /// untouched and locked cells are refused.
        /// </summary>
        internal void MoveFocusTo(CellLocation cellLocation)
        {
            PermissionFlags flags = new PermissionFlags();
            this.SetFocusedCellCore(cellLocation, flags);
        }

        /// <summary>
        /// Only moves the focus to the given indices through MoveFocusTo.
        /// </summary>
        internal void SetReadonlyCellKey(int row, int column)
        {
            this.MoveFocusTo(new CellLocation(row, column));
        }

        /// <summary>
        /// Clears and reselects like SetFocusedCell but does not call cdwy or cdwx.
        /// </summary>
        internal void FocusAndSelectCell(CellLocation cellLocation)
        {
            PermissionFlags flags = new PermissionFlags();
            flags.canPrint = true;
            flags.arje = true;
            this.SetFocusedCellCore(cellLocation, flags);
        }

        public void SetFocusedCell(int row, int col)
        {
            SetFocusedCell(new CellLocation(row, col));
        }

        /// <summary>
        /// Lets Cells.MoveSelection compute the new selection, then puts the focus on its edge
        /// facing the direction: start column for Left, end column for Right, start row for Up, end
        /// row for Down; other directions keep the focus. The delegate fires only when the row or
        /// column changed.
        /// </summary>
        internal void MoveFocusInDirection(MoveDirection direction)
        {
            if (this.IsCellFocused())
            {
                CellLocation previous = this.focusedCell;
                CellRange range = this.Cells.MoveSelection(direction);
                switch (direction)
                {
                    case MoveDirection.Left:
                        this.focusedCell = new CellLocation(this.focusedCell.Row, range.StartColumn);
                        break;
                    case MoveDirection.Right:
                        this.focusedCell = new CellLocation(this.focusedCell.Row, range.EndColumn);
                        break;
                    case MoveDirection.Up:
                        this.focusedCell = new CellLocation(range.StartRow, this.focusedCell.Column);
                        break;
                    case MoveDirection.Down:
                        this.focusedCell = new CellLocation(range.EndRow, this.focusedCell.Column);
                        break;
                }

                if (previous.Column != this.focusedCell.Column || previous.Row != this.focusedCell.Row)
                {
                    if (this.GridDesktop.cdwm() != null)
                    {
                        CellEventArgs args = new CellEventArgs(previous, this.Cells[this.focusedCell.Row, this.focusedCell.Column]);
                        this.GridDesktop.cdwm().Invoke(this.GridDesktop, args);
                    }
                }
            }
        }

        /// <summary>
        /// Moves focus one visible column right. A merged cell first counts as its last column, so
        /// the step leaves the merge. When locked cells may not be selected it keeps stepping until
        /// an unlocked cell is found or the last column is reached. The delegate fires when the
        /// column changed.
        /// </summary>
        internal void MoveFocusRight()
        {
            if (this.IsCellFocused())
            {
                CellRange merged = this.GetMergeAt(this.GetFocusedCellLocation());
                if (merged != null)
                    this.focusedCell.Column = merged.EndColumn;

                int column = this.focusedCell.Column;
                if (this.AllowSelectingLockedCell)
                {
                    column = this.NextIndexInDirection(MoveDirection.Right, column);
                }
                else
                {
                    bool found = false;
                    while (!found && column < this.ColumnsCount - 1)
                    {
                        column = this.NextIndexInDirection(MoveDirection.Right, column);
                        found = !this.IsCellLockedFocus(this.focusedCell.Row, column);
                    }
                }

                if (column < this.ColumnsCount)
                {
                    CellLocation previous = this.focusedCell;
                    this.focusedCell = new CellLocation(this.focusedCell.Row, column);
                    if (previous.Column != column && this.GridDesktop.cdwm() != null)
                    {
                        CellEventArgs args = new CellEventArgs(previous, this.Cells[this.focusedCell.Row, this.focusedCell.Column]);
                        this.GridDesktop.cdwm().Invoke(this.GridDesktop, args);
                    }
                }
            }
        }

        /// <summary>
        /// Mirror of MoveFocusRight: a merge counts as its start column, and the locked-cell search
        /// stops at column 0.
        /// </summary>
        internal void MoveFocusLeft()
        {
            if (this.IsCellFocused())
            {
                CellRange merged = this.GetMergeAt(this.GetFocusedCellLocation());
                if (merged != null)
                    this.focusedCell.Column = merged.StartColumn;

                int column = this.focusedCell.Column;
                if (this.AllowSelectingLockedCell)
                {
                    column = this.NextIndexInDirection(MoveDirection.Left, column);
                }
                else
                {
                    bool found = false;
                    while (!found && column > 0)
                    {
                        column = this.NextIndexInDirection(MoveDirection.Left, column);
                        found = !this.IsCellLockedFocus(this.focusedCell.Row, column);
                    }
                }

                if (column >= 0)
                {
                    CellLocation previous = this.focusedCell;
                    this.focusedCell = new CellLocation(this.focusedCell.Row, column);
                    if (previous.Column != column && this.GridDesktop.cdwm() != null)
                    {
                        CellEventArgs args = new CellEventArgs(previous, this.Cells[this.focusedCell.Row, this.focusedCell.Column]);
                        this.GridDesktop.cdwm().Invoke(this.GridDesktop, args);
                    }
                }
            }
        }

        /// <summary>
        /// Row form of MoveFocusRight: a merge counts as its end row, zero-height rows are skipped,
        /// and the locked-cell search stops at the last row.
        /// </summary>
        internal void MoveFocusDown()
        {
            if (this.IsCellFocused())
            {
                CellRange merged = this.GetMergeAt(this.GetFocusedCellLocation());
                if (merged != null)
                    this.focusedCell.Row = merged.EndRow;

                int row = this.focusedCell.Row;
                if (this.AllowSelectingLockedCell)
                {
                    row = this.NextIndexInDirection(MoveDirection.Down, row);
                }
                else
                {
                    bool found = false;
                    while (!found && row < this.RowsCount - 1)
                    {
                        row = this.NextIndexInDirection(MoveDirection.Down, row);
                        found = !this.IsCellLockedFocus(row, this.focusedCell.Column);
                    }
                }

                if (row < this.RowsCount)
                {
                    CellLocation previous = this.focusedCell;
                    this.focusedCell = new CellLocation(row, this.focusedCell.Column);
                    if (previous.Row != row && this.GridDesktop.cdwm() != null)
                    {
                        CellEventArgs args = new CellEventArgs(previous, this.Cells[this.focusedCell.Row, this.focusedCell.Column]);
                        this.GridDesktop.cdwm().Invoke(this.GridDesktop, args);
                    }
                }
            }
        }

        /// <summary>
        /// Row form of MoveFocusLeft: a merge counts as its start row, and the locked-cell search
        /// stops at row 0.
        /// </summary>
        internal void MoveFocusUp()
        {
            if (this.IsCellFocused())
            {
                CellRange merged = this.GetMergeAt(this.GetFocusedCellLocation());
                if (merged != null)
                    this.focusedCell.Row = merged.StartRow;

                int row = this.focusedCell.Row;
                if (this.AllowSelectingLockedCell)
                {
                    row = this.NextIndexInDirection(MoveDirection.Up, row);
                }
                else
                {
                    bool found = false;
                    while (!found && row > 0)
                    {
                        row = this.NextIndexInDirection(MoveDirection.Up, row);
                        found = !this.IsCellLockedFocus(row, this.focusedCell.Column);
                    }
                }

                if (row >= 0)
                {
                    CellLocation previous = this.focusedCell;
                    this.focusedCell = new CellLocation(row, this.focusedCell.Column);
                    if (previous.Row != row && this.GridDesktop.cdwm() != null)
                    {
                        CellEventArgs args = new CellEventArgs(previous, this.Cells[this.focusedCell.Row, this.focusedCell.Column]);
                        this.GridDesktop.cdwm().Invoke(this.GridDesktop, args);
                    }
                }
            }
        }

        #endregion

        #region Selection

        /// <summary>
        /// Scans mergedRanges in list order through GetMerge; GetMergeAt below returns the first
        /// range containing the cell, so overlapping merges resolve to the earliest in the list.
        /// </summary>
        internal bool IsCellInAnyMerge(CellLocation cellLocation)
        {
            for (int i = 0; i < this.MergesCount; i++)
            {
                if (this.GetMerge(i).Contains(cellLocation))
                    return true;
            }
            return false;
        }

        internal CellRange GetMergeAt(CellLocation cellLocation)
        {
            for (int i = 0; i < this.MergesCount; i++)
            {
                CellRange range = this.GetMerge(i);
                if (range.Contains(cellLocation))
                    return range;
            }
            return null;
        }

        public CellRange GetMergeByCell(int row, int col)
        {
            return this.GetMergeAt(new CellLocation(row, col));
        }

        /// <summary>
        /// The last entry is the active range; null when nothing is selected.
        /// </summary>
        public CellRange GetLastSelection()
        {
            int index = this.selections.Count - 1;
            if (index >= 0)
                return this.selections[index];
            return null;
        }

        internal CellRangeCollection GetSelectionList()
        {
            return this.selections;
        }

        internal void AppendSelection(CellRange range)
        {
            this.selections.Add(range);
        }

        /// <summary>
        /// Null is ignored. With an empty list the range is appended; otherwise it replaces the
        /// active range unless IsSameAs reports them equal, in which case nothing changes.
        /// </summary>
        internal void AddSelectionRange(CellRange range)
        {
            if (range == null)
                return;

            int index = this.selections.Count - 1;
            if (index >= 0)
            {
                if (!this.selections[index].IsSameAs(range))
                {
                    this.selections.RemoveAt(index);
                    this.AppendSelection(range);
                    return;
                }
            }
            else
            {
                this.AppendSelection(range);
            }
        }

        /// <summary>
        /// Builds the new active range from the current one, or a one-cell range at the focus, and
        /// range. When range.Inside(last) holds, the axis across moveDirection keeps last's bounds;
        /// along it, if last spans range the focus position picks which end follows range, else the
        /// bounds are unioned. Otherwise the result is the bounding box of both. Example: moving
        /// Left, last columns 2..6, range 4..5, focus column 3 gives columns 2..5.
        /// </summary>
        internal void ExtendSelection(CellRange range)
        {
            CellRange last = this.GetLastSelection();
            if (last == null)
                last = new CellRange(this.focusedCell, this.focusedCell);

            int startColumn = 0;
            int endColumn = 0;
            int startRow = 0;
            int endRow = 0;

            if (range.Inside(last))
            {
                if (this.moveDirection == MoveDirection.Down || this.moveDirection == MoveDirection.Up)
                {
                    startColumn = last.StartColumn;
                    endColumn = last.EndColumn;
                }
                else if (last.StartColumn <= range.StartColumn && last.EndColumn >= range.EndColumn)
                {
                    if (this.focusedCell.Column < range.StartColumn)
                    {
                        startColumn = last.StartColumn;
                        endColumn = range.EndColumn;
                    }
                    else if (this.focusedCell.Column == range.StartColumn || this.focusedCell.Column == range.EndColumn)
                    {
                        startColumn = range.StartColumn;
                        endColumn = range.EndColumn;
                    }
                    else
                    {
                        startColumn = range.StartColumn;
                        endColumn = last.EndColumn;
                    }
                }
                else
                {
                    startColumn = Math.Min(last.StartColumn, range.StartColumn);
                    endColumn = Math.Max(last.EndColumn, range.EndColumn);
                }

                if (this.moveDirection == MoveDirection.Left || this.moveDirection == MoveDirection.Right)
                {
                    startRow = last.StartRow;
                    endRow = last.EndRow;
                }
                else if (last.StartRow <= range.StartRow && last.EndRow >= range.EndRow)
                {
                    if (this.focusedCell.Row < range.StartRow)
                    {
                        startRow = last.StartRow;
                        endRow = range.EndRow;
                    }
                    else if (this.focusedCell.Row == range.StartRow || this.focusedCell.Row == range.EndRow)
                    {
                        startRow = range.StartRow;
                        endRow = range.EndRow;
                    }
                    else
                    {
                        startRow = range.StartRow;
                        endRow = last.EndRow;
                    }
                }
                else
                {
                    startRow = Math.Min(last.StartRow, range.StartRow);
                    endRow = Math.Max(last.EndRow, range.EndRow);
                }
            }
            else
            {
                startColumn = Math.Min(last.StartColumn, range.StartColumn);
                endColumn = Math.Max(last.EndColumn, range.EndColumn);
                startRow = Math.Min(last.StartRow, range.StartRow);
                endRow = Math.Max(last.EndRow, range.EndRow);
            }

            this.AddSelectionRange(new CellRange(startRow, startColumn, endRow, endColumn));
        }

        /// <summary>
        /// Returns a new ArrayList holding the same CellRange objects, so editing a range taken
        /// from it edits the selection itself.
        /// </summary>
        public ArrayList GetAllSelectedRanges()
        {
            if (this.selections == null)
                return null;

            ArrayList list = new ArrayList();
            list.AddRange(this.selections);
            return list;
        }

        /// <summary>
        /// Appends without clearing, then focuses the range's top-left cell, pushed to at least
        /// GetFirstVisibleRowIndex and GetFirstVisibleColumnIndex: a range at (0, 0) with first
        /// visible row 5 focuses (5, 0). Focus stays put when that point lies outside the view's
        /// counts; locked cells are not checked.
        /// </summary>
        public void AddSelectedRange(CellRange cCellRange)
        {
            this.AppendSelection(cCellRange);
            int firstRow = this.GetFirstVisibleRowIndex();
            int firstColumn = this.GetFirstVisibleColumnIndex();
            CellLocation location = new CellLocation(Math.Max(cCellRange.StartRow, firstRow), Math.Max(cCellRange.StartColumn, firstColumn));
            if (location.Column < this.ColumnsCount)
            {
                if (location.Row < this.RowsCount)
                {
                    CellLocation previous = this.focusedCell;
                    this.focusedCell = location;
                    if (previous != location && this.GridDesktop.cdwm() != null)
                    {
                        GridCell cell = this.Cells[this.focusedCell.Row, this.focusedCell.Column];
                        CellEventArgs args = new CellEventArgs(previous, cell);
                        this.GridDesktop.cdwm().Invoke(this.GridDesktop, args);
                    }
                }
            }
        }

        public bool InSelection(CellLocation cellLocation)
        {
            foreach (CellRange range in this.selections)
            {
                if (range.Contains(cellLocation))
                    return true;
            }
            return false;
        }

        public bool ColInSelection(int index)
        {
            foreach (CellRange range in this.selections)
            {
                if (range.ContainsColumn(index))
                    return true;
            }
            return false;
        }

        public bool RowInSelection(int index)
        {
            foreach (CellRange range in this.selections)
            {
                if (range.ContainsRow(index))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// After emptying the list, also sets the grid's cdog to null.
        /// </summary>
        public void ClearSelection()
        {
            CellRange last = this.GetLastSelection();
            if (last != null)
            {
                this.lastClearedSelection = new CellRange(last);
            }
            else
            {
                CellLocation location = this.GetFocusedCellLocation();
                this.lastClearedSelection = new CellRange(location.Row, location.Column, location.Row, location.Column);
            }

            if (this.selections.Count > 0)
                this.selections.Clear();

            this.GridDesktop.cdog = null;
        }

        /// <summary>
        /// Normalises so that start never exceeds end on either axis: from (5, 4) to (2, 1) gives
        /// rows 2..5 and columns 1..4.
        /// </summary>
        private CellRange MakeRange(CellLocation from, CellLocation to)
        {
            int fromColumn = from.Column;
            int fromRow = from.Row;
            int toColumn = to.Column;
            int toRow = to.Row;
            CellRange range = new CellRange(fromRow, fromColumn, toRow, toColumn);
            if (fromColumn > toColumn)
            {
                range.StartColumn = toColumn;
                range.EndColumn = fromColumn;
            }
            if (fromRow > toRow)
            {
                range.StartRow = toRow;
                range.EndRow = fromRow;
            }
            return range;
        }

        /// <summary>
        /// With no selection, appends the normalised range from the focus to cellLocation;
        /// otherwise overwrites the active range's bounds in place with that span, so focus (5, 2)
        /// and target (1, 4) give rows 1..5 and columns 2..4. The returned object is the one inside
        /// the list.
        /// </summary>
        internal CellRange ExtendSelectionTo(CellLocation cellLocation)
        {
            CellRange range = null;
            int count = this.selections.Count;
            if (count == 0)
            {
                range = this.MakeRange(this.focusedCell, cellLocation);
                this.AppendSelection(range);
            }
            else
            {
                int startRow = cellLocation.Row;
                int endRow = this.focusedCell.Row;
                int startColumn = cellLocation.Column;
                int endColumn = this.focusedCell.Column;
                if (startColumn > endColumn)
                {
                    int temp = startColumn;
                    startColumn = endColumn;
                    endColumn = temp;
                }
                if (startRow > endRow)
                {
                    int temp = startRow;
                    startRow = endRow;
                    endRow = temp;
                }
                range = this.selections[count - 1];
                range.StartColumn = startColumn;
                range.EndColumn = endColumn;
                range.StartRow = startRow;
                range.EndRow = endRow;
            }
            return range;
        }

        /// <summary>
        /// Left, Right, Up and Down return the nearest index past index with a non-zero size, or
        /// index itself when none exists; with columns 3 and 4 hidden, Right from 2 gives 5. Home
        /// returns the first visible column, falling back to the last; End the last visible,
        /// falling back to 0. PageUp and PageDown test index itself first and return it when
        /// visible.
        /// </summary>
        internal int NextIndexInDirection(MoveDirection direction, int index)
        {
            int i = index;
            switch (direction)
            {
                case MoveDirection.Left:
                    while (i > 0)
                    {
                        i--;
                        if (this.GetColumnWidth(i) > 0)
                            return i;
                    }
                    break;
                case MoveDirection.Right:
                    while (i < this.ColumnsCount - 1)
                    {
                        i++;
                        if (this.GetColumnWidth(i) > 0)
                            return i;
                    }
                    break;
                case MoveDirection.Up:
                    while (i > 0)
                    {
                        i--;
                        if (this.GetRowHeight(i) > 0)
                            return i;
                    }
                    break;
                case MoveDirection.Down:
                    while (i < this.RowsCount - 1)
                    {
                        i++;
                        if (this.GetRowHeight(i) > 0)
                            return i;
                    }
                    break;
                case MoveDirection.Home:
                    for (i = 0; i < this.ColumnsCount - 1; i++)
                    {
                        if (this.GetColumnWidth(i) > 0)
                            return i;
                    }
                    return i;
                case MoveDirection.End:
                    for (i = this.ColumnsCount - 1; i > 0; i--)
                    {
                        if (this.GetColumnWidth(i) > 0)
                            return i;
                    }
                    return i;
                case MoveDirection.PageUp:
                    while (i > 0)
                    {
                        if (this.GetRowHeight(i) > 0)
                            return i;
                        i--;
                    }
                    return i;
                case MoveDirection.PageDown:
                    while (i < this.RowsCount - 1)
                    {
                        if (this.GetRowHeight(i) > 0)
                            return i;
                        i++;
                    }
                    return i;
            }
            return index;
        }

        /// <summary>
        /// Sets moveDirection to Left and takes a base column from the active range: its end column
        /// when the focus lies left of it, or that merge's start column if the cell is merged, else
        /// its start column. It then steps one visible column left; a locked target with locked
        /// cells not allowed falls back to the base column. Returns the merge there or a one-cell
        /// range.
        /// </summary>
        internal CellRange SelectNextCellRange()
        {
            this.SetMoveDirection(MoveDirection.Left);
            CellRange range = null;
            CellRange last = this.GetLastSelection();
            int column = this.focusedCell.Column;
            if (last != null)
            {
                if (this.focusedCell.Column < last.EndColumn)
                {
                    column = last.EndColumn;
                    range = this.GetMergeAt(new CellLocation(this.focusedCell.Row, column));
                    if (range != null)
                        column = range.StartColumn;
                }
                else
                {
                    column = last.StartColumn;
                }
            }

            int next = this.NextIndexInDirection(this.moveDirection, column);
            CellLocation location = new CellLocation(this.focusedCell.Row, next);
            if (this.IsCellLockedFocus(this.focusedCell.Row, next) && !this.AllowSelectingLockedCell)
                location = new CellLocation(this.focusedCell.Row, column);

            range = this.GetMergeAt(location);
            if (range == null)
                range = new CellRange(location, location);
            return range;
        }

        internal void SetMoveDirection(MoveDirection direction)
        {
            this.moveDirection = direction;
        }

        /// <summary>
        /// Mirror of SelectNextCellRange with moveDirection Right: the base is the active range's
        /// start column when the focus lies right of it (a merge's end column if merged), else its
        /// end column, and the step goes one visible column right.
        /// </summary>
        internal CellRange SelectPreviousCellRange()
        {
            this.SetMoveDirection(MoveDirection.Right);
            CellRange range = null;
            CellRange last = this.GetLastSelection();
            int column = this.focusedCell.Column;
            if (last != null)
            {
                if (this.focusedCell.Column > last.StartColumn)
                {
                    column = last.StartColumn;
                    range = this.GetMergeAt(new CellLocation(this.focusedCell.Row, column));
                    if (range != null)
                        column = range.EndColumn;
                }
                else
                {
                    column = last.EndColumn;
                }
            }

            int next = this.NextIndexInDirection(this.moveDirection, column);
            CellLocation location = new CellLocation(this.focusedCell.Row, next);
            if (this.IsCellLockedFocus(this.focusedCell.Row, next) && !this.AllowSelectingLockedCell)
                location = new CellLocation(this.focusedCell.Row, column);

            range = this.GetMergeAt(location);
            if (range == null)
                range = new CellRange(location, location);
            return range;
        }

        /// <summary>
        /// True when IsCellReadonly reports the cell read-only, or when the sheet is protected and
        /// the cell's style is locked; the focus and selection helpers treat true as a cell they
        /// may not land on.
        /// </summary>
        internal bool SetEditableCellKey(RowData row, int rowIndex, int column)
        {
            if (this.IsCellReadonly(row, rowIndex, column))
                return true;

            Style style = this.GetCellStyle(row, rowIndex, column);
            return this.Protected && style.CellLocked;
        }

        /// <summary>
        /// Fetches the row data the same way GetCellValue does before running the check.
        /// </summary>
        internal bool IsCellLockedFocus(int row, int column)
        {
            RowData rowData = this.sheetData.aqml().acke().bwfx(row, true, true, true);
            return this.SetEditableCellKey(rowData, row, column);
        }

        /// <summary>
        /// Row form of SelectNextCellRange with moveDirection Up: the base row is the active
        /// range's end row (a merge's start row) when the focus is above it, else its start row,
        /// then one visible row up.
        /// </summary>
        internal CellRange SelectRowAboveRange()
        {
            this.SetMoveDirection(MoveDirection.Up);
            CellRange range = null;
            CellRange last = this.GetLastSelection();
            int row = this.focusedCell.Row;
            if (last != null)
            {
                if (this.focusedCell.Row < last.EndRow)
                {
                    row = last.EndRow;
                    range = this.GetMergeAt(new CellLocation(row, this.focusedCell.Column));
                    if (range != null)
                        row = range.StartRow;
                }
                else
                {
                    row = last.StartRow;
                }
            }

            int next = this.NextIndexInDirection(this.moveDirection, row);
            CellLocation location = new CellLocation(next, this.focusedCell.Column);
            if (this.IsCellLockedFocus(next, this.focusedCell.Column) && !this.AllowSelectingLockedCell)
                location = new CellLocation(row, this.focusedCell.Column);

            range = this.GetMergeAt(location);
            if (range == null)
                range = new CellRange(location, location);
            return range;
        }

        /// <summary>
        /// Row form of SelectPreviousCellRange with moveDirection Down: the base row is the active
        /// range's start row (a merge's end row) when the focus is below it, else its end row, then
        /// one visible row down.
        /// </summary>
        internal CellRange SelectRowBelowRange()
        {
            this.SetMoveDirection(MoveDirection.Down);
            CellRange range = null;
            CellRange last = this.GetLastSelection();
            int row = this.focusedCell.Row;
            if (last != null)
            {
                if (this.focusedCell.Row > last.StartRow)
                {
                    row = last.StartRow;
                    range = this.GetMergeAt(new CellLocation(row, this.focusedCell.Column));
                    if (range != null)
                        row = range.EndRow;
                }
                else
                {
                    row = last.EndRow;
                }
            }

            int next = this.NextIndexInDirection(this.moveDirection, row);
            CellLocation location = new CellLocation(next, this.focusedCell.Column);
            if (this.IsCellLockedFocus(next, this.focusedCell.Column) && !this.AllowSelectingLockedCell)
                location = new CellLocation(row, this.focusedCell.Column);

            range = this.GetMergeAt(location);
            if (range == null)
                range = new CellRange(location, location);
            return range;
        }

        #endregion

        public bool ShowGridlines
        {
            get { return this.sheetData.aqmt(); }
            set { this.sheetData.aqmr(value); }
        }

        /// <summary>
        /// Uses the same sheet accessors as Visible.
        /// </summary>
        public bool IsVisible
        {
            get { return this.sheetData.aqny(); }
            set { this.sheetData.aqnu(value); }
        }

        #region Merge

        /// <summary>
        /// Copies each area of the sheet's celz list into mergedRanges as a CellRange, with
        /// mergeSheet false so nothing is written back; one-cell areas are skipped by
        /// AddMergedRange. It adds without clearing, so ClearMergedRanges empties the list first.
        /// </summary>
        internal void ClearMergedRangesFromSheet()
        {
            int count = this.sheetData.aqml().celz.Count;
            for (int i = 0; i < count; i++)
            {
                CellAreaBounds area = (CellAreaBounds)this.sheetData.aqml().celz[i];
                CellRange range = new CellRange(area.avcf, area.avch, area.avcg, area.avci);
                this.AddMergedRange(range, false);
            }
        }

        internal void ClearMergedRanges()
        {
            this.mergedRanges.Clear();
            this.ClearMergedRangesFromSheet();
        }

        public void Merge(CellRange r)
        {
            this.AddMergedRange(r, true);
        }

        /// <summary>
        /// Ignores one-cell ranges. Stores a copy, so later edits to the caller's range do not move
        /// the merge, and with mergeSheet passes the start and the row and column counts to acle:
        /// rows 2..4 by columns 1..3 become acle(2, 1, 3, 3).
        /// </summary>
        internal void AddMergedRange(CellRange range, bool mergeSheet)
        {
            if (range.Columns == 1 && range.Rows == 1)
                return;

            CellRange copy = new CellRange(range.StartRow, range.StartColumn, range.EndRow, range.EndColumn);
            this.mergedRanges.Add(copy);
            if (mergeSheet)
            {
                this.sheetData.aqml().acle(range.StartRow, range.StartColumn, range.EndRow - range.StartRow + 1, range.EndColumn - range.StartColumn + 1);
            }
            this.grid.Invalidate();
        }

        public void Unmerge(CellRange r)
        {
            this.RemoveMergedRange(r, true);
        }

        /// <summary>
        /// Removes range from the list by the collection's own matching and unmerges the same area
        /// on the sheet whether or not a list entry matched.
        /// </summary>
        internal void RemoveMergedRange(CellRange range, bool invalidate)
        {
            this.mergedRanges.Remove(range);
            this.sheetData.aqml().acjr(range.StartRow, range.StartColumn, range.EndRow - range.StartRow + 1, range.EndColumn - range.StartColumn + 1);
            if (invalidate)
                this.grid.Invalidate();
        }

        /// <summary>
        /// Walks backwards so that removing an entry does not skip the next one, removes every
        /// merge containing the cell, and repaints once at the end.
        /// </summary>
        public void Unmerge(CellLocation location)
        {
            for (int i = this.mergedRanges.Count - 1; i >= 0; i--)
            {
                CellRange range = this.mergedRanges[i];
                if (range.Contains(location))
                    this.RemoveMergedRange(range, false);
            }
            this.grid.Invalidate();
        }

        public void Unmerge(int row, int column)
        {
            CellLocation location = new CellLocation(row, column);
            Unmerge(location);
        }

        /// <summary>
        /// Does nothing on an empty list; otherwise unmerges each area on the sheet before clearing
        /// the list and repainting.
        /// </summary>
        public void ClearMerges()
        {
            if (this.mergedRanges.Count > 0)
            {
                foreach (CellRange range in this.mergedRanges)
                {
                    this.sheetData.aqml().acjr(range.StartRow, range.StartColumn, range.EndRow - range.StartRow + 1, range.EndColumn - range.StartColumn + 1);
                }
                this.mergedRanges.Clear();
                this.grid.Invalidate();
            }
        }

        public bool CellInMerged(CellLocation cl)
        {
            foreach (CellRange range in this.mergedRanges)
            {
                if (range.Contains(cl))
                    return true;
            }
            return false;
        }

        internal CellRange GetMergedRangeOf(CellLocation cellLocation)
        {
            foreach (CellRange range in this.mergedRanges)
            {
                if (range.Contains(cellLocation))
                    return range;
            }
            return null;
        }

        /// <summary>
        /// Returns the first merge for which cellRange.Inside holds, or null.
        /// </summary>
        internal CellRange IsInsideMerged(CellRange cellRange)
        {
            foreach (CellRange range in this.mergedRanges)
            {
                if (cellRange.Inside(range))
                    return range;
            }
            return null;
        }

        /// <summary>
        /// Counts the merges for which Inside(cellRange) holds. The two flags are only ever set to
        /// true, so callers must start them at false.
        /// </summary>
        internal int CountMergesInside(CellRange cellRange, ref bool hasMultiRow, ref bool hasMultiColumn)
        {
            int count = 0;
            foreach (CellRange range in this.mergedRanges)
            {
                if (!range.Inside(cellRange))
                    continue;

                count++;
                if (range.Rows > 1)
                    hasMultiRow = true;
                if (range.Columns > 1)
                    hasMultiColumn = true;
            }
            return count;
        }

        /// <summary>
        /// Returns {rows, columns} when every merge inside cellRange has one size and their number
        /// equals the tiles that fit: a 4 by 6 range with 2 by 3 merges needs 2 * 2 = 4. Mixed
        /// sizes, no merges or another count give {0, 0}; integer division drops partial tiles.
        /// </summary>
        internal int[] GetMergeContaining(CellRange cellRange)
        {
            int[] size = new int[2];
            int rows = 0;
            int columns = 0;
            int count = 0;
            foreach (CellRange range in this.mergedRanges)
            {
                if (range.Inside(cellRange))
                {
                    if (rows == 0)
                    {
                        rows = range.Rows;
                        columns = range.Columns;
                    }
                    else if (rows != range.Rows || columns != range.Columns)
                    {
                        return size;
                    }
                    count++;
                }
            }

            if (rows != 0 && count == cellRange.Rows / rows * (cellRange.Columns / columns))
            {
                size[0] = rows;
                size[1] = columns;
            }
            return size;
        }

        /// <summary>
        /// Index of the first merge containing cl, or -1.
        /// </summary>
        public int MergeFocused(CellLocation cl)
        {
            for (int i = 0; i < this.mergedRanges.Count; i++)
            {
                if (this.mergedRanges[i].Contains(cl))
                    return i;
            }
            return -1;
        }

        public bool ColInMerged(int index)
        {
            foreach (CellRange range in this.mergedRanges)
            {
                if (range.ContainsColumn(index))
                    return true;
            }
            return false;
        }

        public bool RowInMerged(int index)
        {
            foreach (CellRange range in this.mergedRanges)
            {
                if (range.ContainsRow(index))
                    return true;
            }
            return false;
        }

        #endregion

        /// <summary>
        /// Calls ResetRotation on every picture and on every shape except those whose ceac() is
        /// AccessLevel.SpinButton; ReleaseShapesAndPictures applies RestoreRotation to the same
        /// set.
        /// </summary>
        internal void DisposeShapesAndPictures()
        {
            foreach (Shape shape in this.Shapes)
            {
                if (shape.ceac() == AccessLevel.SpinButton)
                    continue;

                shape.ResetRotation();
            }

            foreach (GridPicture picture in this.Pictures)
            {
                picture.ResetRotation();
            }
        }

        internal void ReleaseShapesAndPictures()
        {
            foreach (Shape shape in this.Shapes)
            {
                if (shape.ceac() == AccessLevel.SpinButton)
                    continue;

                shape.RestoreRotation();
            }

            foreach (GridPicture picture in this.Pictures)
            {
                picture.RestoreRotation();
            }
        }

        public int MergesCount
        {
            get { return this.mergedRanges.Count; }
        }

        /// <summary>
        /// Out-of-range indices give null instead of throwing.
        /// </summary>
        public CellRange GetMerge(int index)
        {
            if (index < 0 || index >= this.mergedRanges.Count)
                return null;
            return this.mergedRanges[index];
        }

        /// <summary>
        /// True only for a merge with exactly the same four bounds; a range lying inside a larger
        /// merge does not count.
        /// </summary>
        public bool CellRangeInMerge(CellRange cr)
        {
            foreach (CellRange range in this.mergedRanges)
            {
                if (cr.StartColumn != range.StartColumn)
                    continue;

                if (cr.StartRow == range.StartRow && cr.EndColumn == range.EndColumn && cr.EndRow == range.EndRow)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Setting true calls SetProtect and setting false calls UnProtect.
        /// </summary>
        public bool Protected
        {
            get { return this.sheetData.aqor(); }
            set
            {
                if (value)
                {
                    SetProtect();
                    return;
                }
                UnProtect();
            }
        }

        internal void ParseCellName(string cellName, out int row, out int column)
        {
            CellNameParser.axcc(cellName, out row, out column);
        }

        internal void SetSheetCellValue(int row, int col, object obj)
        {
            CellGrid sheetCells = this.sheetData.aqml();
            sheetCells[row, col].akxh(obj);
        }

        public GridColumnCollection Columns
        {
            get { return this.Cells.Columns; }
        }

        public GridRowCollection Rows
        {
            get { return this.Cells.Rows; }
        }

        #region Data binding

        /// <summary>
        /// Only DataSet, DataTable and DataView sources end up accepted: any other IList or
        /// IListSource passes the first checks but leaves data null and throws. A DataSet uses its
        /// first table when dataMember is null or empty, otherwise the named table. isDataBound is
        /// cleared first and set again only by FillFromDataView.
        /// </summary>
        public void DataBind(object dataSource, string dataMember)
        {
            this.isDataBound = false;

            if (dataSource == null)
                throw new System.Exception("There is no data for binding.");

            if ((dataSource != null)
                && !(dataSource is System.Collections.IList)
                && !(dataSource is System.ComponentModel.IListSource))
                throw new System.Exception("The data source is invalid for data binding with the grid control.");

            System.Data.DataView data = null;
            if (dataSource is System.Data.DataSet)
            {
                System.Data.DataSet ds = (System.Data.DataSet)dataSource;
                if (ds.Tables.Count == 0)
                    throw new System.Exception("No tables exist in the data source.");

                if ((dataMember == null) || dataMember == string.Empty)
                {
                    data = ds.Tables[0].DefaultView;
                }
                else
                {
                    if (!ds.Tables.Contains(dataMember))
                        throw new System.Exception(string.Format("The table '{0}' does not exist in the data source.", dataMember));
                    data = ds.Tables[dataMember].DefaultView;
                }
            }

            if (dataSource is System.Data.DataTable)
                data = ((System.Data.DataTable)dataSource).DefaultView;

            if (dataSource is System.Data.DataView)
            {
                data = (System.Data.DataView)dataSource;
                if (data.Table == null)
                    throw new System.Exception("The data source contains no data for binding.");
            }

            if (data == null)
                throw new System.Exception("The data source is invalid for data binding.");

            this.dataView = data;
            this.dataSource = dataSource;
            this.dataMember = dataMember;

            this.FillFromDataView(data);
        }

        /// <summary>
        /// Drops only the binding; values already copied into cells stay.
        /// </summary>
        public void DataUnbind()
        {
            this.dataView = null;
            this.dataSource = null;
            this.dataMember = string.Empty;
            this.isDataBound = false;
        }

        internal bool IsDataBound()
        {
            return this.isDataBound;
        }

        internal System.Data.DataView GetDataView()
        {
            return this.dataView;
        }

        public object DataSource
        {
            get { return this.dataSource; }
        }

        public string DataMember
        {
            get { return this.dataMember; }
        }

        /// <summary>
        /// Resizes the view to the DataView's row count and the table's column count, then writes
        /// each non-null field into the matching cell. DBNull.Value is an object rather than null,
        /// so it is written too; cells outside the data are left as they were.
        /// </summary>
        private void FillFromDataView(System.Data.DataView data)
        {
            System.Data.DataTable dt = data.Table;

            this.RowsCount = data.Count;
            this.ColumnsCount = dt.Columns.Count;
            for (int i = 0; i < data.Count; i++)
            {
                for (int j = 0; j < dt.Columns.Count; j++)
                {
                    object value = data[i][j];

                    if (value != null)
                    {
                        this.Cells[i, j].SetCellValue(value);
                    }
                }
            }
            this.isDataBound = true;
        }
        #endregion

        #region Groups

        /// <summary>
        /// One step per level plus one, 20 each: acwn() of 2 gives 60.
        /// </summary>
        internal void UpdateRowOutlineHeight()
        {
            this.rowOutlineHeight = (this.rowGroups.acwn() + 1) * 20;
        }

        internal void UpdateColumnOutlineWidth()
        {
            this.columnOutlineWidth = (this.columnGroups.acwn() + 1) * 20;
        }

        internal void GroupColumnsWithUndo(int firstColumn, int lastColumn, bool isHidden)
        {
            this.GroupColumns(firstColumn, lastColumn, isHidden, true);
        }

        public void GroupRows(int firstRow, int lastRow, int outlineLevel, bool isHidden)
        {
            GroupRows(firstRow, lastRow, outlineLevel, isHidden, true);
        }

        public void GroupRows(int firstRow, int lastRow, bool isHidden)
        {
            GroupRows(firstRow, lastRow, isHidden, true);
        }

        /// <summary>
        /// The two-argument ungroup and group forms take the undo choice from UndoManager.cebw.
        /// </summary>
        public void UngroupRows(int firstRow, int lastRow)
        {
            this.UngroupRows(firstRow, lastRow, this.grid.UndoManager.cebw);
        }

        public void UngroupColumns(int firstColumn, int lastColumn)
        {
            this.UngroupColumns(firstColumn, lastColumn, this.grid.UndoManager.cebw);
        }

        /// <summary>
        /// Groups the rows on the sheet, adds the group at outlineLevel to rowGroups, resizes the
        /// outline band, records an undo action when addToUndo and EnableUndo are both set, and
        /// repaints.
        /// </summary>
        public void GroupRows(int firstRow, int lastRow, int outlineLevel, bool isHidden, bool addToUndo)
        {
            this.sheetData.aqml().acle(firstRow, lastRow, isHidden);

            this.rowGroups.acwm(firstRow, lastRow, outlineLevel, isHidden);
            this.rowOutlineHeight = (this.rowGroups.acwn() + 1) * 20;

            if (addToUndo == true)
            {
                if (this.grid.EnableUndo == true)
                {
                    bvy action = bvy.aczf(this, true, true, firstRow, lastRow, isHidden);
                    this.grid.UndoManager.cebz(action);
                }
            }

            this.grid.Invalidate();
        }

        /// <summary>
        /// The band shrinks to 0 once no row group remains; otherwise it is resized from acwn().
        /// </summary>
        public void UngroupRows(int firstRow, int lastRow, bool addToUndo)
        {
            this.sheetData.aqml().ackk(firstRow, lastRow);

            this.rowGroups.acwm(firstRow, lastRow);
            if (this.rowGroups.acwm().Count > 0)
            {
                this.rowOutlineHeight = (this.rowGroups.acwn() + 1) * 20;
            }
            else
            {
                this.rowOutlineHeight = 0;
            }

            if (addToUndo && this.grid.EnableUndo)
            {
                bvy action = bvy.aczf(this, true, false, firstRow, lastRow, false);
                this.grid.UndoManager.cebz(action);
            }

            this.grid.Invalidate();
        }

        /// <summary>
        /// Column form of UngroupRows, shrinking columnOutlineWidth to 0 once no column group
        /// remains.
        /// </summary>
        public void UngroupColumns(int firstColumn, int lastColumn, bool addToUndo)
        {
            this.sheetData.aqml().ackf(firstColumn, lastColumn);

            this.columnGroups.acwm(firstColumn, lastColumn);
            if (this.columnGroups.acwm().Count > 0)
            {
                this.columnOutlineWidth = (this.columnGroups.acwn() + 1) * 20;
            }
            else
            {
                this.columnOutlineWidth = 0;
            }

            if (addToUndo && this.grid.EnableUndo)
            {
                bvy action = bvy.aczf(this, false, false, firstColumn, lastColumn, false);
                this.grid.UndoManager.cebz(action);
            }

            this.grid.Invalidate();
        }

        public void GroupColumns(int firstColumn, int lastColumn, bool isHidden, bool addToUndo)
        {
            this.sheetData.aqml().ackx(firstColumn, lastColumn, isHidden);

            this.columnGroups.acwm(firstColumn, lastColumn, isHidden);

            this.columnOutlineWidth = (this.columnGroups.acwn() + 1) * 20;

            if (addToUndo == true)
            {
                if (this.grid.EnableUndo == true)
                {
                    bvy action = bvy.aczf(this, false, true, firstColumn, lastColumn, isHidden);
                    this.grid.UndoManager.cebz(action);
                }
            }

            this.grid.Invalidate();
        }

        /// <summary>
        /// With no addToUndo parameter, this form records undo according to UndoManager.cebw
        /// together with EnableUndo.
        /// </summary>
        public void GroupColumns(int firstColumn, int lastColumn, int outlineLevel, bool isHidden)
        {
            this.sheetData.aqml().ackx(firstColumn, lastColumn, isHidden);

            this.columnGroups.acwm(firstColumn, lastColumn, outlineLevel, isHidden);

            this.columnOutlineWidth = (this.columnGroups.acwn() + 1) * 20;
            if (this.grid.UndoManager.cebw == true)
            {
                if (this.grid.EnableUndo == true)
                {
                    bvy action = bvy.aczf(this, false, true, firstColumn, lastColumn, isHidden);
                    this.grid.UndoManager.cebz(action);
                }
            }

            this.grid.Invalidate();
        }

        public void GroupRows(int firstRow, int lastRow, bool isHidden, bool addToUndo)
        {
            this.sheetData.aqml().acle(firstRow, lastRow, isHidden);

            this.rowGroups.acwm(firstRow, lastRow, isHidden);

            this.rowOutlineHeight = (this.rowGroups.acwn() + 1) * 20;

            if (addToUndo == true)
            {
                if (this.grid.EnableUndo == true)
                {
                    bvy action = bvy.aczf(this, true, true, firstRow, lastRow, isHidden);
                    this.grid.UndoManager.cebz(action);
                }
            }

            this.grid.Invalidate();
        }

        public void GroupRows(int firstRow, int lastRow)
        {
            this.GroupRows(firstRow, lastRow, false, this.grid.UndoManager.cebw);
        }

        public void GroupColumns(int firstColumn, int lastColumn)
        {
            this.GroupColumns(firstColumn, lastColumn, false, this.grid.UndoManager.cebw);
        }
        #endregion

        #region Visible rows and columns

        /// <summary>
        /// Clamps col into 0..ColumnsCount - 1; a column inside the frozen block restarts the
        /// search at 0. It then skips zero-width columns, so col 5 with columns 5 and 6 hidden
        /// becomes 7; if all remaining columns are hidden the index passes the end and
        /// SetFirstVisibleColumnIndex clamps it. Only the active worksheet tells the grid through
        /// cdxl.
        /// </summary>
        public void SetFirstVisibleColumn(int col)
        {
            if (col >= this.ColumnsCount)
                col = this.ColumnsCount - 1;
            if (col < 0)
                col = 0;

            int c = 0;

            if (col < this.FrozenCols)
                c = 0;
            else
                c = col;

            for (int i = c; i < this.ColumnsCount; i++)
            {
                if (this.GetColumnWidth(i) > 0)
                    break;
                c++;
            }

            this.SetFirstVisibleColumnIndex(c);

            if (this.grid.GetActiveWorksheet() == this)
            {
                this.grid.cdxl(this.firstVisibleColumn);
            }
        }

        /// <summary>
        /// Caps only at ColumnsCount - 1; the lower bound is applied on read by
        /// GetFirstVisibleColumn. Invalidating the cache makes the next GetFirstVisibleColumnOffset
        /// recompute.
        /// </summary>
        internal void SetFirstVisibleColumnIndex(int col)
        {
            int c = col;

            if (c >= this.ColumnsCount)
                c = this.ColumnsCount - 1;

            this.firstVisibleColumn = c;

            this.InvalidateColumnCache();
        }

        /// <summary>
        /// Raises the stored value to FrozenCols unless the display is right to left, then returns
        /// it clamped into 0..ColumnsCount - 1 without storing the clamp; an empty view yields 0.
        /// </summary>
        public int GetFirstVisibleColumn()
        {
            if (this.firstVisibleColumn < this.FrozenCols && this.DisplayRightToLeft == false)
                this.firstVisibleColumn = this.FrozenCols;

            int col = this.firstVisibleColumn;

            if (col >= this.ColumnsCount)
                col = this.ColumnsCount - 1;

            if (col < 0)
                col = 0;

            return col;
        }

        /// <summary>
        /// The first non-hidden frozen column when there is one, otherwise the first visible
        /// scrolling column.
        /// </summary>
        internal int GetFirstVisibleColumnIndex()
        {
            for (int i = 0; i < this.FrozenCols; i++)
            {
                if (this.GetColumnWidth(i) > 0)
                    return i;
            }
            return this.GetFirstVisibleColumn();
        }

        /// <summary>
        /// Row counterpart of SetFirstVisibleColumn. It also passes the stored row to cdwb at the
        /// end, for active and inactive sheets alike, after SetFirstVisibleRowIndex has already
        /// passed it once.
        /// </summary>
        public void SetFirstVisibleRow(int row)
        {
            if (row >= this.RowsCount)
                row = this.RowsCount - 1;
            if (row < 0)
                row = 0;

            int c = 0;

            if (row < this.FrozenRows)
                c = 0;
            else
                c = row;

            for (int i = c; i < this.RowsCount; i++)
            {
                if (this.GetRowHeight(i) > 0)
                    break;
                c++;
            }

            this.SetFirstVisibleRowIndex(c);

            if (this.grid.GetActiveWorksheet() == this)
            {
                this.grid.cdxm(this.firstVisibleRow);
            }

            this.grid.cdwb(this.firstVisibleRow);
        }

        /// <summary>
        /// With paging on (PageRows &gt; 0), cdxv() is added and the sum is capped at cdxu(): row 3
        /// with cdxv() 100 and cdxu() 150 stores 103. The value is then capped at RowsCount - 1.
        /// </summary>
        internal void SetFirstVisibleRowIndex(int row)
        {
            int r = row;

            if (this.GridDesktop.PageRows > 0)
            {
                r += this.GridDesktop.cdxv();

                if (r > this.GridDesktop.cdxu())
                    r = this.GridDesktop.cdxu();
            }

            if (r >= this.RowsCount)
                r = this.RowsCount - 1;

            this.firstVisibleRow = r;

            this.grid.cdwb(this.firstVisibleRow);

            this.InvalidateRowCache();
        }

        internal void InvalidateColumnCache()
        {
            this.firstVisibleColumnOffset = -1;
        }

        internal void InvalidateRowCache()
        {
            this.firstVisibleRowOffset = -1;
        }

        /// <summary>
        /// Sums the widths of columns FrozenCols through firstCol - 1, the part scrolled out of
        /// view: with 1 frozen column and first visible column 4 it adds columns 3, 2 and 1. Cached
        /// until InvalidateColumnCache runs.
        /// </summary>
        internal int GetFirstVisibleColumnOffset()
        {
            if (this.firstVisibleColumnOffset == -1)
            {
                this.firstVisibleColumnOffset = 0;
                int firstCol = this.GetFirstVisibleColumn();
                for (int i = firstCol; i > this.FrozenCols; i--)
                {
                    if (i >= 1)
                        this.firstVisibleColumnOffset += this.GetColumnWidth(i - 1);
                }
            }
            return this.firstVisibleColumnOffset;
        }

        internal int GetFirstVisibleRowOffset()
        {
            if (this.firstVisibleRowOffset == -1)
            {
                this.firstVisibleRowOffset = 0;
                int firstRow = this.GetFirstVisibleRow();
                for (int i = firstRow; i > this.FrozenRows; i--)
                {
                    if (i >= 1)
                        this.firstVisibleRowOffset += this.GetRowHeight(i - 1);
                }
            }
            return this.firstVisibleRowOffset;
        }

        /// <summary>
        /// Unlike GetFirstVisibleColumn, the frozen floor applies whatever the display direction.
        /// </summary>
        public int GetFirstVisibleRow()
        {
            if (this.firstVisibleRow < this.FrozenRows)
                this.firstVisibleRow = this.FrozenRows;

            int row = this.firstVisibleRow;

            if (row >= this.RowsCount)
                row = this.RowsCount - 1;

            if (row < 0)
                row = 0;

            return row;
        }

        internal int GetFirstVisibleRowIndex()
        {
            for (int i = 0; i < this.FrozenRows; i++)
            {
                if (this.GetRowHeight(i) > 0)
                    return i;
            }
            return this.GetFirstVisibleRow();
        }

        /// <summary>
        /// Sums heights of rows firstRowIndex..rowIndex as drawn, leaving out rows scrolled under
        /// the frozen band; invalid or reversed bounds give 0. A span wholly frozen or starting at
        /// the first visible row is a plain sum; a span wholly in the scrolled-off gap gives 0.
        /// With 2 frozen rows and first visible row 10, 0..12 sums rows 0, 1, 10, 11 and 12.
        /// </summary>
        internal int CountRowsHeightBetween(int firstRowIndex, int rowIndex)
        {
            if (firstRowIndex > rowIndex || firstRowIndex < 0 || rowIndex < 0 || firstRowIndex >= this.RowsCount || rowIndex >= this.RowsCount)
                return 0;

            int totalHeight = 0;
            int row = this.GetFirstVisibleRow();

            if (rowIndex < this.frozenRows || firstRowIndex >= row)
            {
                for (int i = firstRowIndex; i <= rowIndex; i++)
                    totalHeight += this.GetRowHeight(i);

                return totalHeight;
            }

            if (rowIndex < row && firstRowIndex >= this.frozenRows)
                return totalHeight;

            for (int n = firstRowIndex; n < this.frozenRows; n++)
                totalHeight += this.GetRowHeight(n);

            for (int m = row; m <= rowIndex; m++)
                totalHeight += this.GetRowHeight(m);

            return totalHeight;
        }

        /// <summary>
        /// Scales the grid's cdwt() by Zoom / 100 and adds the focused row's scaled offset; integer
        /// division truncates, so 45 pixels at zoom 150 give 67.
        /// </summary>
        internal int GetFocusedCellPixelY()
        {
            int top = this.GridDesktop.cdwt();
            return top * this.Zoom / 100 + this.GetFocusedRowOffset();
        }

        internal int GetFocusedColumnOffset()
        {
            int column = GetFocusedCellLocation().Column;
            return CountColsWidthBetween(0, column - 1) * this.Zoom / 100;
        }

        internal int GetFocusedCellPixelX()
        {
            int left = this.GridDesktop.cdwu();
            return left * this.Zoom / 100 + this.GetFocusedColumnOffset();
        }

        /// <summary>
        /// Row 0 asks for rows 0..-1, which CountRowsHeightBetween rejects, so the top row's offset
        /// is 0.
        /// </summary>
        internal int GetFocusedRowOffset()
        {
            int row = GetFocusedCellLocation().Row;
            return CountRowsHeightBetween(0, row - 1) * this.Zoom / 100;
        }

        /// <summary>
        /// Column counterpart of CountRowsHeightBetween, using frozenCols and
        /// GetFirstVisibleColumn.
        /// </summary>
        internal int CountColsWidthBetween(int firstColumnIndex, int colIndex)
        {
            if (firstColumnIndex > colIndex || firstColumnIndex < 0 || colIndex < 0 || firstColumnIndex >= this.ColumnsCount || colIndex >= this.ColumnsCount)
                return 0;

            int totalWidth = 0;
            int col = this.GetFirstVisibleColumn();

            if (colIndex < this.frozenCols || firstColumnIndex >= col)
            {
                for (int i = firstColumnIndex; i <= colIndex; i++)
                    totalWidth += this.GetColumnWidth(i);

                return totalWidth;
            }

            if (colIndex < col && firstColumnIndex >= this.frozenCols)
                return totalWidth;

            for (int n = firstColumnIndex; n < this.frozenCols; n++)
                totalWidth += this.GetColumnWidth(n);

            for (int m = col; m <= colIndex; m++)
                totalWidth += this.GetColumnWidth(m);

            return totalWidth;
        }

        /// <summary>
        /// Covers the frozen columns only; hidden ones contribute their width of 0.
        /// </summary>
        internal int GetTotalColumnsWidth()
        {
            int width = 0;
            for (int i = 0; i < this.frozenCols; i++)
                width += this.GetColumnWidth(i);
            return width;
        }

        /// <summary>
        /// Frozen columns minus those of zero width; CountVisibleFrozenRows does the same for rows.
        /// </summary>
        internal int CountVisibleFrozenCols()
        {
            int count = this.frozenCols;
            for (int i = 0; i < this.frozenCols; i++)
            {
                if (this.GetColumnWidth(i) == 0)
                    count--;
            }
            return count;
        }

        internal int CountVisibleFrozenRows()
        {
            int count = this.frozenRows;
            for (int i = 0; i < this.frozenRows; i++)
            {
                if (this.GetRowHeight(i) == 0)
                    count--;
            }
            return count;
        }

        internal int GetTotalRowsHeight()
        {
            int height = 0;
            for (int i = 0; i < this.frozenRows; i++)
                height += this.GetRowHeight(i);
            return height;
        }

        /// <summary>
        /// Non-hidden columns from FrozenCols to the end of the view; CountUnfrozenRows counts rows
        /// the same way.
        /// </summary>
        internal int CountUnfrozenCols()
        {
            int count = this.ColumnsCount - this.FrozenCols;
            for (int i = this.FrozenCols; i < this.ColumnsCount; i++)
            {
                if (this.GetColumnWidth(i) == 0)
                    count--;
            }
            return count;
        }

        internal int CountUnfrozenRows()
        {
            int count = this.RowsCount - this.FrozenRows;
            for (int i = this.FrozenRows; i < this.RowsCount; i++)
            {
                if (this.GetRowHeight(i) == 0)
                    count--;
            }
            return count;
        }

        /// <summary>
        /// Starts from the frozen rows' total height and adds heights from the last row, capped by
        /// cdxu() and lastRowIndex, downward until the total exceeds y; it then takes that row plus
        /// one, lowered once for each zero-height row met while scanning from FrozenRows up to it.
        /// Returns 0 when the total never exceeds y.
        /// </summary>
        internal int GetRowIndexAtHeight(int y)
        {
            int height = 0;
            for (int i = 0; i < this.FrozenRows; i++)
            {
                height += this.GetRowHeight(i);
            }

            int maxrow = this.GridDesktop.cdxu();
            if (maxrow > this.lastRowIndex)
                maxrow = this.lastRowIndex;

            for (int r = maxrow; r >= 0; r--)
            {
                height += this.GetRowHeight(r);

                if (height > y)
                {
                    int visualRow = r + 1;
                    for (int i = this.FrozenRows; i <= visualRow; i++)
                    {
                        if (this.GetRowHeight(i) == 0)
                            visualRow--;
                    }
                    return visualRow;
                }
            }

            return 0;
        }

        /// <summary>
        /// Column counterpart of GetRowIndexAtHeight, starting from lastColumnIndex with no cdxu()
        /// cap.
        /// </summary>
        internal int GetColumnIndexAtWidth(int x)
        {
            int width = 0;
            for (int i = 0; i < this.FrozenCols; i++)
            {
                width += this.GetColumnWidth(i);
            }

            for (int c = this.lastColumnIndex; c >= 0; c--)
            {
                width += this.GetColumnWidth(c);
                if (width > x)
                {
                    int visualCol = c + 1;
                    for (int i = this.FrozenCols; i <= visualCol; i++)
                    {
                        if (this.GetColumnWidth(i) == 0)
                            visualCol--;
                    }
                    return visualCol;
                }
            }

            return 0;
        }

        internal OutlineGroups GetRowOutline()
        {
            return this.rowGroups;
        }

        internal OutlineGroups GetColumnOutline()
        {
            return this.columnGroups;
        }

        #endregion

        #region Insert and remove rows and columns

        /// <summary>
        /// Appends by raising ColumnsCount; unlike InsertColumn it records no undo and leaves
        /// groups and frozen counts alone.
        /// </summary>
        public void AddColumn()
        {
            this.ColumnsCount++;
            this.GridDesktop.cdwx();
            this.GridDesktop.Invalidate();
        }

        public void InsertColumn(int index)
        {
            this.InsertColumn(index, this.grid.UndoManager.cebw);
        }

        /// <summary>
        /// index must name an existing column, so this cannot append. Groups shift through acwp,
        /// and an insert inside the frozen block widens it through the field directly rather than
        /// SetFrozenCols, so no separate undo entry is made for that; cdwi(index) runs last.
        /// </summary>
        internal void InsertColumn(int index, bool addToUndo)
        {
            if (index < 0 || index >= this.ColumnsCount)
                return;

            this.ColumnsCount++;
            this.Cells.InsertColumn(index);

            if (addToUndo == true)
            {
                if (this.grid.EnableUndo == true)
                {
                    efm action = efm.arlw(this, index);
                    this.grid.UndoManager.cebz(action);
                }
            }

            this.columnGroups.acwp(index);
            if (index < this.frozenCols)
            {
                this.frozenCols++;
            }

            this.GridDesktop.cdwx();
            this.GridDesktop.Invalidate();
            this.GridDesktop.cdwi(index);
        }

        /// <summary>
        /// With a bound view, a new DataView row is added and committed at once with EndEdit,
        /// keeping the view's row count in step with RowsCount. Focus then goes to column 0 of the
        /// new last row through SetFocusedCell, which clears the selection and refuses a locked
        /// cell.
        /// </summary>
        public void AddRow()
        {
            this.RowsCount++;

            if (this.IsDataBound())
            {
                this.dataView.AddNew().EndEdit();
            }

            this.GridDesktop.cdwx();
            this.grid.cdwy(this.RowsCount - 1);
            this.SetFocusedCell(this.RowsCount - 1, 0);
            this.GridDesktop.Invalidate();
        }

        public void InsertRow(int index)
        {
            this.InsertRow(index, this.grid.UndoManager.cebw);
        }

        /// <summary>
        /// Row counterpart of InsertColumn: index must be an existing row, groups shift through
        /// rowGroups.acwp, an insert inside the frozen block raises frozenRows directly, and
        /// cdwh(index) runs last.
        /// </summary>
        internal void InsertRow(int index, bool addToUndo)
        {
            if (index < 0 || index >= this.RowsCount)
                return;

            this.RowsCount++;
            this.Cells.InsertRow(index);

            if (addToUndo == true)
            {
                if (this.grid.EnableUndo == true)
                {
                    cyt action = cyt.ajqq(this, index);
                    this.grid.UndoManager.cebz(action);
                }
            }

            this.rowGroups.acwp(index);
            if (index < this.frozenRows)
            {
                this.frozenRows++;
            }

            this.GridDesktop.cdwx();
            this.GridDesktop.Invalidate();
            this.GridDesktop.cdwh(index);
        }

        public void RemoveColumn(int index)
        {
            this.RemoveColumn(index, this.grid.UndoManager.cebw);
        }

        /// <summary>
        /// The column handed to the undo action is read with GetColumn(index) after DeleteColumn
        /// has run. Removing a column inside the frozen block lowers frozenCols through the field.
        /// </summary>
        internal void RemoveColumn(int index, bool addToUndo)
        {
            if (index >= this.ColumnsCount || index < 0)
                return;

            this.ColumnsCount--;
            this.Cells.DeleteColumn(index);

            if (addToUndo == true)
            {
                if (this.grid.EnableUndo == true)
                {
                    GridColumn col = this.Cells.GetColumn(index);
                    bam action = bam.xpw(this, index, col);
                    this.grid.UndoManager.cebz(action);
                }
            }

            if (index < this.frozenCols)
            {
                this.frozenCols--;
            }

            this.GridDesktop.cdwx();
            this.GridDesktop.Invalidate();
            this.GridDesktop.cdwk(index);
        }

        public void RemoveRow(int index)
        {
            this.RemoveRow(index, this.grid.UndoManager.cebw);
        }

        /// <summary>
        /// Also deletes row index from the bound DataView, which requires view rows and sheet rows
        /// to share indices.
        /// </summary>
        internal void RemoveRow(int index, bool addToUndo)
        {
            if (index >= this.RowsCount || index < 0)
                return;

            this.Cells.DeleteRow(index);

            this.RowsCount--;
            if (addToUndo == true)
            {
                if (this.grid.EnableUndo == true)
                {
                    GridRow row = this.Cells.GetRow(index);
                    eoc action = eoc.atra(this, index, row);
                    this.grid.UndoManager.cebz(action);
                }
            }

            if (index < this.frozenRows)
            {
                this.frozenRows--;
            }

            if (this.IsDataBound())
            {
                this.dataView.Delete(index);
            }

            this.GridDesktop.cdwx();
            this.GridDesktop.Invalidate();
            this.GridDesktop.cdwj(index);
        }

        #endregion

        internal Color GetTabColor()
        {
            return this.tabColor;
        }

        /// <summary>
        /// With no cell block the view gets DEFAULT_COLUMNSCOUNT by DEFAULT_ROWSCOUNT, 16 by 256
        /// unless those were changed; otherwise bqod() and bqnx() supply the counts.
        /// </summary>
        internal void InitSizeFromSheet()
        {
            CellBlock block = this.sheetData.aqml().acly();
            if (block == null)
            {
                ColumnsCount = DEFAULT_COLUMNSCOUNT;
                RowsCount = DEFAULT_ROWSCOUNT;
                return;
            }
            this.ColumnsCount = block.bqod();
            this.RowsCount = block.bqnx();
        }

        /// <summary>
        /// Assigns through the FrozenRows and FrozenCols setters, so clamping applies and an undo
        /// action is recorded whenever undo is enabled.
        /// </summary>
        internal void SyncFreezePanes()
        {
            int frozenRow = 0, frozenCol = 0, frozenWid = 0, frozenHei = 0;
            this.GetFreezedPanes(out frozenRow, out frozenCol, out frozenWid, out frozenHei);

            this.FrozenRows = frozenRow;
            this.FrozenCols = frozenCol;
        }

        internal bool IsFocusedCell(int row, int column)
        {
            CellLocation cl = this.GetFocusedCellLocation();

            if (cl != null)
            {
                if (cl.Row == row && cl.Column == column)
                    return true;
            }
            return false;
        }

        internal ISheetData GetSheetData()
        {
            return this.sheetData;
        }

        /// <summary>
        /// Wraps the sheet's row at index in a new GridRow on every call; CreateGridColumn does the
        /// same for columns.
        /// </summary>
        internal GridRow CreateGridRow(int index)
        {
            return new GridRow(this, this.sheetData.aqml().acke()[index]);
        }

        internal GridColumn CreateGridColumn(int index)
        {
            return new GridColumn(this, this.sheetData.aqml().aclr()[index]);
        }

        /// <summary>
        /// Turns zero-based indices into the one-based R1C1 form: (0, 0) gives R1C1 and (4, 2)
        /// gives R5C3.
        /// </summary>
        public static string CellIndexToR1C1(int row, int column)
        {
            return "R" + (row + 1) + "C" + (column + 1);
        }

        #region Find and replace

        /// <summary>
        /// Searches from the cell at location with matchCase, useRegExp, cesj set to the inverse of
        /// searchFormulas and a look-in of values or formulas; matchWholeWord is applied in
        /// ReplaceText. With a replacement, the found cell's akxw() text is rewritten and committed
        /// through grid.cdwb; if the grid rejects it the result is false with gridCell null. On
        /// success gridCell wraps the found cell.
        /// </summary>
        internal bool FindAndReplace(CellLocation location, string search, string replacement, bool matchCase, bool matchWholeWord, bool searchFormulas, bool useRegExp, bool searchValues, ref GridCell gridCell)
        {
            int row = location.Row;
            int column = location.Column;

            hgs options = new hgs();
            options.bjdc(matchCase);
            options.bjdi(useRegExp);
            options.cesj = !searchFormulas;

            if (searchValues)
                options.bjdb(hfk.Values);
            else
                options.bjdb(hfk.Formulas);

            Cell startCell = this.sheetData.aqml()[row, column];
            Cell found = this.sheetData.aqml().acjq((object)search, startCell, options);
            if (found != null)
            {
                if (replacement != null)
                {
                    string text = ReplaceText(replacement, matchCase, useRegExp, matchWholeWord, search, found.akxw());

                    if (!this.grid.cdwb(text, found.akxl(), found.akxm(), false))
                    {
                        gridCell = null;
                        return false;
                    }
                }

                gridCell = new GridCell(this, found);
                return true;
            }
            gridCell = null;
            return false;
        }

        /// <summary>
        /// Whole-word mode wraps the pattern in \b anchors, escaping it first unless it is a
        /// regular expression, so a.b becomes \ba\.b\b. Regex mode runs with Multiline, plus
        /// IgnoreCase unless matchCase; without useRegExp each $ in the replacement is doubled so
        /// it stays literal. An invalid pattern returns null; otherwise string.Replace is used.
        /// </summary>
        private static string ReplaceText(string replacement, bool matchCase, bool useRegExp, bool matchWholeWord, string pattern, string obj)
        {
            string str = pattern;
            if (matchWholeWord)
                str = @"\b" + (useRegExp ? str : Regex.Escape(str)) + @"\b";

            if (useRegExp || matchWholeWord)
            {
                RegexOptions regExOptions = RegexOptions.Multiline | RegexOptions.Compiled;
                if (!matchCase)
                    regExOptions |= RegexOptions.IgnoreCase;
                try
                {
                    Regex regex = new Regex(str, regExOptions);
                    return regex.Replace(obj, useRegExp ? replacement : replacement.Replace("$", "$$"));
                }
                catch
                {
                    return null;
                }
            }
            else
                return obj.Replace(str, replacement);
        }

        internal bool Find(CellLocation location, string search, bool matchCase, bool matchWholeWord, bool searchFormulas, bool useRegExp, bool searchValues, ref GridCell gridCell)
        {
            return this.FindAndReplace(location, search, null, matchCase, matchWholeWord, searchFormulas, useRegExp, searchValues, ref gridCell);
        }

        /// <summary>
        /// True only when the text changed and the grid accepted it; a null from ReplaceText, as
        /// for an invalid pattern, counts as no change.
        /// </summary>
        internal bool ReplaceInCell(GridCell gridCell, string search, string replacement, bool matchCase, bool matchWholeWord, bool searchFormulas, bool useRegExp, bool searchValues, ref GridCell replacedCell)
        {
            string text = gridCell.StringValue;
            string replaced = ReplaceText(replacement, matchCase, useRegExp, matchWholeWord, search, text);
            return replaced != null && !replaced.Equals(text) && this.grid.cdwb(replaced, gridCell.Row, gridCell.Column, false);
        }

        internal bool FindAndReplaceNext(CellLocation location, string search, string replacement, bool matchCase, bool matchWholeWord, bool searchFormulas, bool useRegExp, bool searchValues, ref GridCell gridCell)
        {
            return this.FindAndReplace(location, search, replacement, matchCase, matchWholeWord, searchFormulas, useRegExp, searchValues, ref gridCell);
        }

        /// <summary>
        /// Starts at (0, 0) and searches again from each replaced cell, counting successful
        /// replacements; the final failing search ends the loop and is not counted. Formulas are
        /// never searched here.
        /// </summary>
        internal int ReplaceAll(string search, string replacement, bool matchCase, bool matchWholeWord, bool useRegExp, bool searchValues, ArrayList gridCellArrayList)
        {
            GridCell gridCell = null;
            int count = 0;
            CellLocation cl = new CellLocation(0, 0);
            bool hasFind = this.FindAndReplaceNext(cl, search, replacement, matchCase, matchWholeWord, false, useRegExp, searchValues, ref gridCell);
            while (hasFind == true)
            {
                cl.Row = gridCell.Row;
                cl.Column = gridCell.Column;
                hasFind = this.FindAndReplaceNext(cl, search, replacement, matchCase, matchWholeWord, false, useRegExp, searchValues, ref gridCell);
                count++;
            }

            return count;
        }

        #endregion

        internal void RemoveControlAt(int row, int column)
        {
            this.Controls.Remove(row, column);
        }

        /// <summary>
        /// The per-cell read-only flag is checked first. On a protected sheet a cell inside an area
        /// from aqot() stays editable even when its style is locked; otherwise a locked style makes
        /// it read-only. On an unprotected sheet the style is not consulted.
        /// </summary>
        internal bool IsCellReadonly(RowData row, int rowIndex, int column)
        {
            if (this.GetIsReadonly(rowIndex, column))
                return true;

            if (this.IsProtected())
            {
                if (this.IsCellInLockedOverlay(rowIndex, column))
                    return false;

                if (this.GetCellStyle(row, rowIndex, column).CellLocked)
                    return true;

                return false;
            }
            return false;
        }

        /// <summary>
        /// Tests the cell against the area bnki() of each aqot() item and stops at the first hit.
        /// </summary>
        internal bool IsCellInLockedOverlay(int row, int column)
        {
            foreach (object item in this.sheetData.aqot())
            {
                CellAreaBounds area = ((hvz)item).bnki();
                if (area.avcm(row, column))
                    return true;
            }
            return false;
        }

        internal bool IsCellLockedAt(int row, int column)
        {
            RowData rowData = this.sheetData.aqml().acke().bwfx(row, true, true, true);
            return this.IsCellReadonly(rowData, row, column);
        }

        /// <summary>
        /// Inclusive of both columns; the row data is fetched once and each column checked in turn,
        /// stopping at the first read-only cell.
        /// </summary>
        internal bool IsRangeLocked(int row, int firstCol, int lastCol)
        {
            RowData rowData = this.sheetData.aqml().acke().bwfx(row, true, true, true);

            for (int i = firstCol; i <= lastCol; i++)
            {
                if (this.IsCellReadonly(rowData, row, i))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Attaches the new range to this sheet through SetWorksheet; the index overload below does
        /// the same.
        /// </summary>
        public CellRange CreateRange(string startCellName, string endCellName)
        {
            CellRange range = new CellRange(startCellName, endCellName);
            range.SetWorksheet(this);
            return range;
        }

        public CellRange CreateRange(int cStartRow, int cStartCol, int cEndRow, int cEndCol)
        {
            CellRange range = new CellRange(cStartRow, cStartCol, cEndRow, cEndCol);
            range.SetWorksheet(this);
            return range;
        }

        /// <summary>
        /// Sets Protected on each cell of the inclusive range in row order; a null range is
        /// ignored.
        /// </summary>
        public void SetProtected(CellRange range, bool isProtected)
        {
            if (range != null)
            {
                for (int i = range.StartRow; i <= range.EndRow; i++)
                {
                    for (int j = range.StartColumn; j <= range.EndColumn; j++)
                    {
                        this.Cells[i, j].Protected = isProtected;
                    }
                }
            }
        }

        #region Import and export

        /// <summary>
        /// isVertical reaches the export settings through avfn; the overload below also sets avfd
        /// from exportColumnName.
        /// </summary>
        public System.Data.DataTable ExportDataTable(int startRow, int startColumn, int rows, int columns, bool isVertical)
        {
            TableExportSettings op = new TableExportSettings();
            op.avfn(isVertical);
            return this.sheetData.aqml().acjq(startRow, startColumn, rows, columns, op);
        }

        public System.Data.DataTable ExportDataTable(int startRow, int startColumn, int rows, int columns, bool exportColumnName, bool isVertical)
        {
            TableExportSettings op = new TableExportSettings();
            op.avfn(isVertical);
            op.avfd(exportColumnName);
            return this.sheetData.aqml().acjq(startRow, startColumn, rows, columns, op);
        }

        public System.Data.DataTable ExportDataTable(int firstRow, int firstColumn, int totalRows, int totalColumns, GridExportTableOptions options)
        {
            return this.sheetData.aqml().acjq(firstRow, firstColumn, totalRows, totalColumns, options.GetInnerOptions());
        }

        /// <summary>
        /// isFieldNameShown reaches the import options through asqx, and the result is whatever
        /// count the sheet's acjq returns.
        /// </summary>
        public int ImportDataTable(System.Data.DataTable dataTable, bool isFieldNameShown, int firstRow, int firstColumn)
        {
            DataImportOptions op = new DataImportOptions();
            op.asqx(isFieldNameShown);

            return this.sheetData.aqml().acjq(dataTable, firstRow, firstColumn, op);
        }

        public int ImportData(System.Data.DataTable table, int firstRow, int firstColumn, GridImportTableOptions options)
        {
            return this.sheetData.aqml().acjq(table, firstRow, firstColumn, options.GetTableSettings());
        }

        #endregion

        /// <summary>
        /// Shifts the column-based view data right by one starting at column.
        /// </summary>
        internal void RefreshFilterColumn(int column)
        {
            this.ShiftColumnDataRight(column, 1);
        }

        /// <summary>
        /// Moves four lists together, captions, cell caches, columnData and hidden filter values,
        /// so their entries stay with their columns; ApplyColumnCaptionShift moves the same four
        /// left.
        /// </summary>
        internal void ShiftColumnDataRight(int column, int amount)
        {
            GridColumnCollection.ShiftColumnsRight(column, amount, this.columnCaptions);
            GridColumnCollection.ShiftColumnsRight(column, amount, this.GetCellCaches());
            GridColumnCollection.ShiftColumnsRight(column, amount, this.columnData);
            GridColumnCollection.ShiftColumnsRight(column, amount, this.filterHiddenValues);
        }

        internal void ApplyColumnCaptionShift(int column, int amount)
        {
            GridColumnCollection.ShiftColumnsLeft(column, amount, this.columnCaptions);
            GridColumnCollection.ShiftColumnsLeft(column, amount, this.GetCellCaches());
            GridColumnCollection.ShiftColumnsLeft(column, amount, this.columnData);
            GridColumnCollection.ShiftColumnsLeft(column, amount, this.filterHiddenValues);
        }

        #region Styles

        /// <summary>
        /// Applies style to each cell of the inclusive range in row order; a null range is ignored,
        /// and the GridCellArea overload below works the same way.
        /// </summary>
        public void SetStyle(CellRange range, Style style)
        {
            if (range != null)
            {
                for (int i = range.StartRow; i <= range.EndRow; i++)
                {
                    for (int j = range.StartColumn; j <= range.EndColumn; j++)
                    {
                        this.Cells[i, j].ApplyStyle(style);
                    }
                }
            }
        }

        public void SetStyle(GridCellArea area, Style style)
        {
            if (area != null)
            {
                for (int i = area.StartRow; i <= area.EndRow; i++)
                {
                    for (int j = area.StartColumn; j <= area.EndColumn; j++)
                    {
                        this.Cells[i, j].ApplyStyle(style);
                    }
                }
            }
        }

        /// <summary>
        /// Reads each cell's current GridFont, replaces only its Font and applies it back, so the
        /// other settings held in that GridFont carry over.
        /// </summary>
        public void SetFont(CellRange range, Font font)
        {
            if (range != null)
            {
                for (int i = range.StartRow; i <= range.EndRow; i++)
                {
                    for (int j = range.StartColumn; j <= range.EndColumn; j++)
                    {
                        GridFont gridFont = this.Cells[i, j].GetGridFont();
                        gridFont.Font = font;
                        this.Cells[i, j].ApplyFont(gridFont);
                    }
                }
            }
        }

        /// <summary>
        /// Same read-modify-write as SetFont, changing only the colour through SetColorValue.
        /// </summary>
        public void SetFontColor(CellRange range, Color color)
        {
            if (range != null)
            {
                for (int i = range.StartRow; i <= range.EndRow; i++)
                {
                    for (int j = range.StartColumn; j <= range.EndColumn; j++)
                    {
                        GridFont gridFont = this.Cells[i, j].GetGridFont();
                        gridFont.SetColorValue(color);
                        this.Cells[i, j].ApplyFont(gridFont);
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Calls ceab on each shape in index order.
        /// </summary>
        internal void RefreshShapeItems()
        {
            GridShapeCollection shapeCol = this.Shapes;
            for (int i = 0; i < shapeCol.Count; i++)
            {
                shapeCol[i].ceab();
            }
        }

        /// <summary>
        /// Calls alfg on each entry of aqmn(), the list PivotTables wraps; the count is read once
        /// before the loop.
        /// </summary>
        internal void RefreshAllFilters()
        {
            for (int count = this.sheetData.aqmn().Count, i = 0; i < count; i++)
            {
                this.sheetData.aqmn()[i].alfg();
            }
        }

        #region Filter lists

        /// <summary>
        /// For each pivot table, three places open a list: the row above the alfz area within its
        /// columns (kind 0, fields from alfp), the column right after the algc area's first column
        /// within its rows (kind 1, alfq), and the first row of the alfy area within its columns
        /// (kind 2, alfo). The field index is the offset into the area and must be below the field
        /// count bcya().
        /// </summary>
        internal void ShowPivotFilterAt(int row, int column)
        {
            int count = this.sheetData.aqmn().Count;
            if (count == 0)
                return;

            for (int t = 0; t < count; t++)
            {
                PivotTableCore pivot = this.sheetData.aqmn()[t];

                CellAreaBounds area = pivot.alfz();
                int index = column - area.avch;
                if (row == area.avcf - 1)
                {
                    if (column >= area.avch && column <= area.avci && index < pivot.alfp().bcya())
                    {
                        PivotItemList items = pivot.alfp()[index].qdv();
                        this.ShowPivotFilterCombo(row, column, items, 0, t, index);
                    }
                }

                area = pivot.algc();
                // Before the row test, the area's rows are made to end one row above the first row
                // of algb().
                area.avcg = pivot.algb().avcf - 1;
                index = row - area.avcf;
                if (column == area.avch + 1 && row >= area.avcf && row <= area.avcg && index < pivot.alfq().bcya())
                {
                    PivotItemList items = pivot.alfq()[index].qdv();
                    this.ShowPivotFilterCombo(row, column, items, 1, t, index);
                }

                area = pivot.alfy();
                index = column - area.avch;
                if (row == area.avcf && column >= area.avch && column <= area.avci && index < pivot.alfo().bcya())
                {
                    PivotItemList items = pivot.alfo()[index].qdv();
                    this.ShowPivotFilterCombo(row, column, items, 2, t, index);
                }
            }
        }

        /// <summary>
        /// An empty text returns the first 9000 items; otherwise only the items matcher.cegl
        /// accepts, again at most 9000.
        /// </summary>
        internal List<FilterListItem> GetFilterListItems(int column, string text)
        {
            FilterListItemMatcher matcher = new FilterListItemMatcher();
            matcher.Text = text;
            if (matcher.Text.Length == 0)
                return this.filterListItems.Take(9000).ToList();

            return this.filterListItems.Where(new Func<FilterListItem, bool>(matcher.cegl)).Take(9000).ToList();
        }

        /// <summary>
        /// Opens only on the filter's header row within its column span. Values from cdzt's
        /// dictionary become checked items except the empty string; values remembered as hidden for
        /// the column return unchecked, with their counts written back into filterValueCounts; a
        /// blank entry named by a StringTable text is added checked unless hidden. Items are
        /// sorted, and at most 9000 fill a combo box at the cell whose Host records the column.
        /// </summary>
        internal void ShowAutoFilterAt(int row, int column)
        {
            if (this.RowFilter != null && this.RowFilter.EnableAutoFilter && this.RowFilter.HeaderRow == row && column >= this.RowFilter.StartCol && column <= this.RowFilter.EndCol)
            {
                this.SetResetFilterWhenAllChecked(true);

                // cdzt returns an array whose element 0 is the value-to-count dictionary and whose
                // elements 2 and 3 go as ints, with the filter, to grid.cdwb.
                object[] filterInfo = this.RowFilter.cdzt(column);
                cjs filter = this.RowFilter.cdzs(column);
                this.grid.cdwb(filter, (int)filterInfo[2], (int)filterInfo[3]);
                this.filterValueCounts = (IDictionary)filterInfo[0];

                ArrayList keys = new ArrayList(this.filterValueCounts.Keys);
                bool hasBlank = false;
                if (keys.Contains(string.Empty))
                {
                    keys.Remove(string.Empty);
                    hasBlank = true;
                }

                SortedList hidden = null;
                if (this.filterHiddenValues.ContainsKey(column))
                    hidden = (SortedList)this.filterHiddenValues[column];
                else
                    hidden = new SortedList();

                this.filterListItems.Clear();
                for (int i = 0; i < keys.Count; i++)
                {
                    string text = keys[i].ToString();
                    this.filterListItems.Add(new FilterListItem(true, text));
                }

                if (hidden != null)
                {
                    foreach (string text in hidden.Keys)
                    {
                        int hiddenCount = (int)hidden[text];
                        this.filterValueCounts[text] = hiddenCount;
                        this.filterListItems.Add(new FilterListItem(false, text));
                    }

                    if (hasBlank && !hidden.ContainsKey(StringTable.buhs(-1669397799)))
                        this.filterListItems.Add(new FilterListItem(true, StringTable.buhs(-1669397799)));
                }
                else if (hasBlank)
                {
                    this.filterListItems.Add(new FilterListItem(true, StringTable.buhs(-1669397799)));
                }

                // Sorted by FilterListItemComparer, so checked and unchecked entries are
                // interleaved by text.
                this.filterListItems.Sort(new FilterListItemComparer());

                List<FilterListItem> shownItems = this.filterListItems.Take(9000).ToList();
                CellControl control = this.Controls[row, column];
                if (control == null)
                {
                    control = this.Controls.AddComboBox(row, column, shownItems);
                }
                else if (control is ComboBox)
                {
                    ((ComboBox)control).Items.Clear();
                    ((ComboBox)control).Items.AddRange(shownItems);
                }
                ((ComboBox)control).SetDropDownOpen(true);
                ((ComboBox)control).Host = new ComboFilterTag(column);
            }
        }

        /// <summary>
        /// Lists the pivot items in their own order, unsorted, each checked unless apzp() is set,
        /// with null or empty names shown as a StringTable text. The Host tag stores kind, pivot
        /// index and field index in the order ApplyPivotFilter reads them.
        /// </summary>
        private void ShowPivotFilterCombo(int row, int column, PivotItemList items, int fieldKind, int pivotIndex, int fieldIndex)
        {
            ArrayList list = new ArrayList();
            for (int i = 0; i < items.vzv(); i++)
            {
                string text = items[i].aqaf();
                if (string.IsNullOrEmpty(text))
                    text = StringTable.buhs(-1669397111);

                list.Add(new FilterListItem(!items[i].apzp(), text));
            }

            CellControl control = this.Controls[row, column];
            if (control == null)
            {
                control = this.Controls.AddComboBox(row, column, list);
            }
            else if (control is ComboBox)
            {
                ((ComboBox)control).Items.Clear();
                ((ComboBox)control).Items.AddRange(list);
            }
            ((ComboBox)control).SetDropDownOpen(true);
            int[] pivotInfo = new int[] { fieldKind, pivotIndex, fieldIndex };
            ((ComboBox)control).Host = new ComboFilterTag(pivotInfo);
        }

        /// <summary>
        /// List item i is written back to pivot item i, so the list must keep the order
        /// ShowPivotFilterCombo used; apzp receives the inverse of the tick, matching how the list
        /// was built, and algi() runs once after all items.
        /// </summary>
        internal void ApplyPivotFilter(int[] pivotInfo, System.Windows.Forms.CheckedListBox list)
        {
            int fieldKind = pivotInfo[0];
            int pivotIndex = pivotInfo[1];
            int fieldIndex = pivotInfo[2];
            PivotTableCore pivot = this.sheetData.aqmn()[pivotIndex];

            FieldList fields;
            if (fieldKind == 0)
                fields = pivot.alfp();
            else if (fieldKind == 1)
                fields = pivot.alfq();
            else
                fields = pivot.alfo();

            PivotItemList items = fields[fieldIndex].qdv();
            for (int i = 0; i < list.Items.Count; i++)
            {
                items[i].apzp(!list.GetItemChecked(i));
            }
            pivot.algi();
        }

        /// <summary>
        /// Clears the column's condition, calls the grid's cdxs, refreshes the filter, and only
        /// then forgets the column's hidden values.
        /// </summary>
        internal void ClearColumnFilter(int column)
        {
            this.RowFilter.cdzr(column);
            this.grid.cdxs();
            this.RefreshFilter();
            this.filterHiddenValues.Remove(column);
        }

        internal bool IsFilterColumnHidden(int column)
        {
            return this.RowFilter.cdzu(column);
        }

        /// <summary>
        /// kind 1 to 6 select Equal, NotEqual, LessThan, LessOrEqual, GreaterThan or GreaterOrEqual
        /// against value1, and any other kind below 7 sends None. 7 pairs &gt;= value1 with &lt;=
        /// value2 and the flag true; 8 pairs &lt; value1 with &gt; value2 and the flag false.
        /// Larger kinds change nothing, but the filter is still refreshed.
        /// </summary>
        internal void ApplyNumberFilter(int column, int kind, double value1, double value2)
        {
            GridFilterOperatorType type = GridFilterOperatorType.None;
            if (kind < 7)
            {
                if (kind == 1)
                    type = GridFilterOperatorType.Equal;
                else if (kind == 2)
                    type = GridFilterOperatorType.NotEqual;
                else if (kind == 3)
                    type = GridFilterOperatorType.LessThan;
                else if (kind == 4)
                    type = GridFilterOperatorType.LessOrEqual;
                else if (kind == 5)
                    type = GridFilterOperatorType.GreaterThan;
                else if (kind == 6)
                    type = GridFilterOperatorType.GreaterOrEqual;

                this.RowFilter.CustomRows(column, type, value1);
            }
            else if (kind == 7)
            {
                this.RowFilter.CustomRows(column, GridFilterOperatorType.GreaterOrEqual, value1, true, GridFilterOperatorType.LessOrEqual, value2);
            }
            else if (kind == 8)
            {
                this.RowFilter.CustomRows(column, GridFilterOperatorType.LessThan, value1, false, GridFilterOperatorType.GreaterThan, value2);
            }
            this.RefreshFilter();
        }

        /// <summary>
        /// order 0 and kind 1 become FilterTop10's two flags, and the cast truncates the decimal
        /// count toward zero, so 10.7 becomes 10.
        /// </summary>
        internal void ApplyTop10Filter(int column, int order, int kind, decimal count)
        {
            this.RowFilter.FilterTop10(column, order == 0, kind == 1, (int)count);
            this.RefreshFilter();
        }

        /// <summary>
        /// kind 1, 2 and 3 select Equal, LessThan and GreaterThan against value1; 4 sends the pair
        /// GreaterOrEqual value1 and LessOrEqual value2; any other kind sends None.
        /// </summary>
        internal void ApplyIntegerFilter(int column, int kind, int value1, int value2)
        {
            GridFilterOperatorType type = GridFilterOperatorType.None;
            if (kind != 4)
            {
                if (kind == 1)
                    type = GridFilterOperatorType.Equal;
                else if (kind == 2)
                    type = GridFilterOperatorType.LessThan;
                else if (kind == 3)
                    type = GridFilterOperatorType.GreaterThan;

                this.RowFilter.CustomRows(column, type, value1);
            }
            else if (kind == 4)
            {
                this.RowFilter.CustomRows(column, GridFilterOperatorType.GreaterOrEqual, value1, true, GridFilterOperatorType.LessOrEqual, value2);
            }
            this.RefreshFilter();
        }

        /// <summary>
        /// kind 1 to 6 map to Equal, NotEqual, BeginsWith, EndsWith, Contains and NotContains; any
        /// other kind still calls CustomRows, with None.
        /// </summary>
        internal void ApplyTextFilter(int column, int kind, string text)
        {
            GridFilterOperatorType type = GridFilterOperatorType.None;
            if (kind == 1)
                type = GridFilterOperatorType.Equal;
            else if (kind == 2)
                type = GridFilterOperatorType.NotEqual;
            else if (kind == 3)
                type = GridFilterOperatorType.BeginsWith;
            else if (kind == 4)
                type = GridFilterOperatorType.EndsWith;
            else if (kind == 5)
                type = GridFilterOperatorType.Contains;
            else if (kind == 6)
                type = GridFilterOperatorType.NotContains;

            this.RowFilter.CustomRows(column, type, text);
            this.RefreshFilter();
        }

        /// <summary>
        /// Turns the ticked list into a MultipleValues condition on the column's field. Checked
        /// entries become values, the blank one through abgu(true), and leave the hidden map;
        /// unchecked ones are remembered with their count from filterValueCounts, the blank one
        /// with -1, so ShowAutoFilterAt must have filled those counts for this column. A checked
        /// and B unchecked with 3 rows gives values {A} and hidden {B: 3}.
        /// </summary>
        internal void ApplyValueFilter(int column, System.Windows.Forms.CheckedListBox list)
        {
            bool allChecked = true;
            SortedList hidden = null;
            if (this.filterHiddenValues.ContainsKey(column))
            {
                hidden = (SortedList)this.filterHiddenValues[column];
            }
            else
            {
                hidden = new SortedList();
                // The new map is registered before it is filled, so the entries written below are
                // kept.
                this.filterHiddenValues[column] = hidden;
            }

            int fieldIndex = column - this.sheetData.aqnp().book().avch;
            cjs filter = this.sheetData.aqnp().boof()[fieldIndex];
            filter.afzo(dym.MultipleValues);
            bqn values = new bqn(filter);

            for (int i = 0; i < list.Items.Count; i++)
            {
                string text = (string)list.Items[i];
                if (list.GetItemChecked(i))
                {
                    if (!text.Equals(StringTable.buhs(-1669397799)))
                        values.abgv(text);
                    else
                        values.abgu(true);

                    hidden.Remove(text);
                }
                else
                {
                    allChecked = false;
                    if (text.Equals(StringTable.buhs(-1669397799)))
                    {
                        values.abgu(false);
                        hidden[StringTable.buhs(-1669397799)] = -1;
                    }
                    else
                    {
                        int valueCount = (int)this.filterValueCounts[text];
                        hidden[text] = valueCount;
                    }
                }
            }

            // With every entry checked and the reset flag on, the condition is cleared instead of
            // set, and after the refresh the column's hidden map is dropped.
            if (!allChecked || !this.resetFilterWhenAllChecked)
                filter.afzo((object)values);
            else
                this.RowFilter.cdzr(column);

            this.RefreshFilter();
            if (allChecked && this.resetFilterWhenAllChecked)
                this.filterHiddenValues.Remove(column);
        }

        internal void SetResetFilterWhenAllChecked(bool value)
        {
            this.resetFilterWhenAllChecked = value;
        }

        #endregion

        public ICustomRowCaption CustomRowCaption
        {
            get { return this.customRowCaption; }
            set { this.customRowCaption = value; }
        }

        public ICustomColumnCaption CustomColumnCaption
        {
            get { return this.customColumnCaption; }
            set { this.customColumnCaption = value; }
        }

        /// <summary>
        /// One entry of a filter list: Checked is its initial tick state and Text the value shown.
        /// </summary>
        internal sealed class FilterListItem
        {
            internal bool Checked;
            internal string Text;

            internal FilterListItem(bool isChecked, string text)
            {
                this.Checked = isChecked;
                this.Text = text;
            }
        }

        /// <summary>
        /// Host tag of a filter combo box: IsPivot tells whether Column (auto filter) or PivotInfo
        /// (kind, pivot index, field index) is filled; the other keeps its default.
        /// </summary>
        internal sealed class ComboFilterTag
        {
            internal bool IsPivot;
            internal int Column;
            internal int[] PivotInfo;

            internal ComboFilterTag(int column)
            {
                this.IsPivot = false;
                this.Column = column;
            }

            internal ComboFilterTag(int[] pivotInfo)
            {
                this.IsPivot = true;
                this.PivotInfo = pivotInfo;
            }
        }

        internal sealed class FilterListItemComparer : IComparer<FilterListItem>
        {
            /// <summary>
            /// Orders by Text with string.CompareTo, which compares using the current culture.
            /// </summary>
            public int Compare(FilterListItem x, FilterListItem y)
            {
                return x.Text.CompareTo(y.Text);
            }
        }

        private sealed partial class FilterListItemMatcher
        {
            /// <summary>
            /// Set by GetFilterListItems before cegl serves as its Where predicate; an empty value
            /// makes that method skip matching altogether.
            /// </summary>
            public string Text;
        }
    }
}

/*
 * Wraps a sheet model (Worksheet3) for the grid control and keeps view-side state that the model
 * does not hold: the focused cell, the selected ranges, a grid list of merged ranges, frozen-pane
 * counts with cached pixel sums, outline widths, per-cell read-only overrides and remembered
 * auto-filter exclusions. Most public members forward to the model and then ask the owning
 * GridDesktop to invalidate or update. Focus and keyboard-selection methods move m_FocusedCell
 * through FindNavigableIndex, which skips rows or columns of zero size, and raise the desktop's
 * focus-change handler only when the cell really changes. Filter dropdowns are filled by
 * BuildFilterDropDown and read back by ApplyCheckedFilterItems, which share m_ValidValues and
 * filterSelections, so a column's dropdown has to be built before its checked items are applied.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using Aspose.Cells.GridDesktop.Data;

namespace Aspose.Cells.GridDesktop
{
	/// <summary>
	/// This class represents a grid worksheet.
	/// </summary>
	public partial class Worksheet
	{
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private Worksheet3 m_Worksheet;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal string m_ValidationList;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal string m_HeaderColumnName;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal bool hasFilterState;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private RangeContext m_CellContext;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private RenderContext3 m_RenderContext;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private Hashtable m_Styles;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private GridCommentCollection m_Comments;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private CellControlCollection m_CellControlCollection;
		/// <summary>
		/// Key: Column Index
		/// Value: Column
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private SortedList m_DummyColumns;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private GridCells m_GridCells;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private GridPictureCollection m_GridPictureCollection;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private GridShapeCollection m_ShapeCollection;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private GridHyperlinkCollection m_GridHyperlinkCollection;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private GridValidationCollection m_GridValidationCollection;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private RowFilterSettings m_RowFilter;
		/// <summary>
		/// This flag becomes True when SetAllCellsReadonly is invoked, and becomes False when SetAllCellsEditable is invoked.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal bool allCellsReadonly;
		/// <summary>
		/// Column index to caption text; it stays null until SetColumnCaption is first called.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private SortedList m_ColumnCaptions;
		/// <summary>
		/// Number of frozen top rows; SetFrozenRows keeps it within 0..RowsCount, and InsertRow and
		/// RemoveRow adjust it when they act above it.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int m_FrozenRows;
		/// <summary>
		/// Number of frozen left columns, kept within 0..ColumnsCount by SetFrozenColumns and
		/// adjusted by InsertColumn and RemoveColumn.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int m_FrozenCols;
		/// <summary>
		/// Selected ranges in the order they were added; the last one is the active range that
		/// ReplaceLastSelection, ExtendSelection and UpdateSelectionRange rewrite.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private CellRangeCollection2 m_SelectedRanges;
		/// <summary>
		/// Snapshot taken by ClearSelection just before it empties the selection: the last range,
		/// or the focused cell as a one-cell range when nothing was selected.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal CellRange clearedSelection;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private GridDesktop m_GridDesktop;
		/// <summary>
		/// Current focused cell; it can point outside the sheet, which IsCellFocused checks before
		/// any focus move uses it.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private CellLocation m_FocusedCell;
		/// <summary>
		/// Index of the first scrolled row; InnerSetFirstVisibleRow caps it and GetFirstVisibleRow
		/// raises it to FrozenRows when read.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int m_FirstVisibleRows;
		/// <summary>
		/// Index of the first scrolled column; InnerSetFirstVisibleColumn caps it and
		/// GetFirstVisibleColumn raises it to FrozenCols when read, except in right-to-left
		/// display.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int m_FirstVisibleCols;
		/// <summary>
		/// Direction of the latest keyboard selection step; the ExtendSelection* methods set it and
		/// then step FindNavigableIndex with it, and ExtendSelection reads it to decide which axis
		/// may change.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private MoveDirection m_SelectStyle;
		/// <summary>
		/// Grid list of merged ranges; SetMergeState and RemoveMergeState keep it in step with the
		/// model's merged areas, and every merge lookup in this file is a linear scan over it.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private CellRangeCollection2 m_MergedCells;
		/// <summary>
		/// Bound view, set by a successful DataBind and cleared by DataUnbind; AddRow and RemoveRow
		/// write to it while the sheet is bound.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private DataView m_DataView;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private object m_DataSource;
		/// <summary>
		/// True only after BindDataView finishes copying; DataBind clears it first, so a bind that
		/// throws leaves the sheet reported as unbound.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private bool m_IsBinded;
		/// <summary>
		/// Pixel width reserved for the row outline: (highest outline level + 1) * 20, or 0 once
		/// UngroupRows removes the last group.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal int rowOutlineWidth;
		/// <summary>
		/// Pixel width reserved for the column outline, computed the same way as rowOutlineWidth
		/// from the column group list.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal int columnOutlineWidth;
		/// <summary>
		/// Row group ranges; grouping adds to it, ungrouping excludes ranges from it, and InsertRow
		/// shifts it with ShiftRangesRight.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private OutlineRangeList m_RowsGroupInfoCollection;
		/// <summary>
		/// Column group ranges, maintained the same way by the column grouping methods and
		/// InsertColumn.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private OutlineRangeList m_ColumnsGroupInfoCollection;
		/// <summary>
		/// Value-to-index map of the column whose filter dropdown was built last;
		/// ApplyCheckedFilterItems looks up the index of each unchecked item in it.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private IDictionary m_ValidValues;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private ICustomRowCaption m_RowCaption;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private ICustomColumnCaption m_ColumnCaption;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal int dirtyRowMark = -1;
		/// <summary>
		/// Last row index; RowsCount is this plus one, so the starting value -1 means no rows.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal int lastRowIndex = -1;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal int dirtyColumnMark = -1;
		/// <summary>
		/// Last column index; ColumnsCount is this plus one, so the starting value -1 means no
		/// columns.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal int lastColumnIndex = -1;
		/// <summary>
		/// Cached pixel height of the frozen rows; -1 means not yet computed, and
		/// GetFrozenRowPixels fills it on demand.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int m_FrozenRowsHeight = -1;
		/// <summary>
		/// Cached pixel width of the frozen columns; -1 means not yet computed, and
		/// GetFrozenColumnPixels fills it on demand.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int m_FrozenColsWidth = -1;
		/// <summary>
		/// Column-keyed list whose keys InsertRowMaps and RemoveRowMaps shift along with the
		/// captions, metadata and filter exclusions.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal SortedList columnKeyedStore = new SortedList();
		/// <summary>
		/// Empty rather than null while unbound; DataUnbind resets it to empty.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private string m_DataMember = string.Empty;
		/// <summary>
		/// Cached pixel width of the columns scrolled out between the frozen columns and the first
		/// visible column; -1 makes GetRestRightFrozenCols recompute it.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int m_RightFrozenCols = -1;
		/// <summary>
		/// Cached pixel height of the rows scrolled out between the frozen rows and the first
		/// visible row; -1 makes GetRestBottomFrozenRows recompute it.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int m_BottomFrozenRows = -1;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private Color m_GridColor = Color.FromArgb(192, 192, 192);
		/// <summary>
		/// Remembered filter exclusions: absolute column index to a SortedList that maps each
		/// unchecked item text to its value index, with -1 for the blank entry.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal SortedList filterSelections = new SortedList();
		/// <summary>
		/// Items of the last built filter dropdown; BuildFilterDropDown rebuilds it and
		/// GetFilterListItems searches it.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private List<FilterItem> m_FilterItems = new List<FilterItem>();
		/// <summary>
		/// When false, ApplyCheckedFilterItems stores the value list even if every item is checked
		/// instead of clearing the column filter; BuildFilterDropDown sets it back to true.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private bool m_AutoRefresh = true;

		#region Constructor and Initialization
		/// <summary>
		/// Both range collections are created before InitFocusedCell because that call adds the
		/// focused cell as the first selection; ApplyDefaultSize then sets RowsCount and
		/// ColumnsCount from the model's extent.
		/// </summary>
		internal Worksheet(GridDesktop c, Worksheet3 sheet)
		{
			m_GridDesktop = c;
			m_Worksheet = sheet;
			m_SelectedRanges = new CellRangeCollection2(this, true);
			m_MergedCells = new CellRangeCollection2(this, false);
			InitFocusedCell();
			m_RowsGroupInfoCollection = new OutlineRangeList(this);
			m_ColumnsGroupInfoCollection = new OutlineRangeList(this);
			ApplyDefaultSize();
			m_Styles = new Hashtable();
			m_CellContext = new RangeContext(sheet.opj());
			m_RenderContext = m_Worksheet.opi().apni().bsnp().bryx();
		}

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal static NumberType defaultDateFormat = NumberType.Date1;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal static NumberType defaultTimeFormat = NumberType.Time5;
		/// <summary>
		/// Static, so one list is shared by every Worksheet instance; keys embed the sheet Name to
		/// keep sheets apart. Outside all-read-only mode it holds the cells marked read-only.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private static ArrayList m_EditableOverrides = new ArrayList();
		/// <summary>
		/// Static list of cells exempted from all-read-only mode, that is, cells that stay editable
		/// while SetAllCellsReadonly is in effect; keys embed the sheet Name.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private static ArrayList m_ReadonlyOverrides = new ArrayList();

		/// <summary>
		/// Default rows count of a worksheet.
		/// </summary>
		public static int DEFAULT_ROWSCOUNT = 256;
		/// <summary>
		/// Default columns count of a worksheet.
		/// </summary>
		public static int DEFAULT_COLUMNSCOUNT = 16;

		/// <summary>
		/// Specifies whether there is any comment or control
		/// </summary>
		internal void UpdateFilterState()
		{
			// Either model collection being non-empty is enough; the flag is recomputed from
			// scratch each call, so it also drops back to false when both are empty.
			this.hasFilterState = m_Worksheet.oqe().Count > 0 || m_Worksheet.osm().Count > 0;
		}

		internal void InitFocusedCell()
		{
			int r = 0, c = 0;
			// The model's active-cell name is turned into zero-based indices; the focused cell
			// starts there and is added as a one-cell selection.
			GridCells.CellNameToIndex(m_Worksheet.osn(), out r, out c);
			m_FocusedCell = new CellLocation(r, c);
			this.AddSelectionRange(new CellRange(r, c, r, c));
		}
		#endregion

		#region Properties of Worksheet
		/// <summary>
		/// Name of the worksheet
		/// </summary>
		public string Name
		{
			get { return m_Worksheet.opo(); }
			set { m_Worksheet.opp(value); }
		}
		/// <summary>
		/// Indicates if allows selecting locked cell
		/// </summary>
		public bool AllowSelectingLockedCell
		{
			get { return m_Worksheet.ope().GetAllowSelectingLockedCell(); }
			set { m_Worksheet.ope().SetAllowSelectingLockedCell(value); }
		}
		internal Hashtable GetStyleCache()
		{
			return m_Styles;
		}
		#endregion

		public void Copy(Worksheet sourceSheet)
		{
			// Copies from the source sheet's model into this sheet's model; the grid-side lists
			// kept here, such as merges, selections and overrides, are not changed by this call.
			m_Worksheet.opc(sourceSheet.m_Worksheet);
		}
		/// <summary>
		/// Specifies whether the worksheet is protected.
		/// </summary>
		/// <returns>Whether the worksheet is protected.</returns>
		public bool IsProtected()
		{
			return m_Worksheet.orq();
		}

		/// <summary>
		/// The index of the worksheet.
		/// </summary>
		public int Index
		{
			get { return m_Worksheet.orp(); }
		}

		/// <summary>
		/// The workbook that contains the worksheet.
		/// </summary>
		public GridWorkbook Workbook
		{
			get { return m_GridDesktop.ccgb.ahht(); }
		}

		/// <summary>
		/// Returns the comments collection object.
		/// </summary>
		public GridCommentCollection Comments
		{
			get
			{
				// Created on first access and reused afterwards, so every caller shares one
				// wrapper over the model's collection.
				if (m_Comments == null)
				{
					m_Comments = new GridCommentCollection(this, m_Worksheet.ord());
				}
				return m_Comments;
			}
		}

		/// <summary>
		/// Returns the control collection object.
		/// </summary>
		public CellControlCollection Controls
		{
			get
			{
				if (m_CellControlCollection == null)
				{
					m_CellControlCollection = new CellControlCollection(this);
				}
				return m_CellControlCollection;
			}
		}

		internal SortedList GetColumnMetadata()
		{
			// Lazily creating the list means InsertRowMaps and RemoveRowMaps always receive a
			// non-null list for the metadata.
			if (m_DummyColumns == null)
			{
				m_DummyColumns = new SortedList();
			}
			return m_DummyColumns;
		}

		/// <summary>
		/// Returns the cells that belong to the worksheet.
		/// </summary>
		public GridCells Cells
		{
			get
			{
				if (m_GridCells == null)
				{
					m_GridCells = new GridCells(this, m_Worksheet.opj());
				}
				return m_GridCells;
			}
		}

		internal bool IsCellEmpty(Row rowData, int col)
		{
			// A cell that RequireCell does not return and a cell whose value kind is Null both
			// count as empty.
			CellEditor cell = rowData.RequireCell(col);
			if (cell == null)
			{
				return true;
			}
			return cell.Cell.akts == ValueKind11.Null;
		}

		/// <summary>
		/// UnFreeze rows and columns
		/// </summary>
		public void UnFreezePanes()
		{
			m_Worksheet.oqb();
		}

		/// <summary>
		/// Specifies the coordinates of the topleft cell or the first visible cell of the selected range. 
		/// </summary>
		public string ActiveCell
		{
			get { return m_Worksheet.osn(); }
			set { m_Worksheet.opy(value); }
		}

		/// <summary>
		/// Specifies whether to show gridlines of the worksheet.
		/// </summary>
		public bool GridlinesVisible
		{
			get { return m_Worksheet.opr(); }
			set { m_Worksheet.opp(value); }
		}

		/// <summary>
		/// Indicates if the Worksheet display zeros. 
		/// </summary>
		public bool DisplayZeros
		{
			get { return m_Worksheet.opx(); }
			set { m_Worksheet.opw(value); }
		}

		/// <summary>
		/// Indicates if the Worksheet is displayed from right to left instead of from left to right. 
		/// </summary>
		public bool DisplayRightToLeft
		{
			get { return m_Worksheet.opy(); }
			set { m_Worksheet.opx(value); }
		}

		/// <summary>
		/// Indicates if the worksheet outline is displayed. 
		/// </summary>
		public bool OutlineShown
		{
			get { return m_Worksheet.opq(); }
			set { m_Worksheet.opy(value); }
		}

		/// <summary>
		/// Specifies whether the worksheet is selected.
		/// </summary>
		public bool Selected
		{
			get { return m_Worksheet.opz(); }
			set { m_Worksheet.opq(value); }
		}
		/// <summary>
		/// Freezes panes at the specified location.
		/// </summary>
		/// <param name="cellName">Freeze panes on top of this cell.</param>
		/// <param name="freezedRows">Number of rows to freeze.</param>
		/// <param name="freezedColumns">Number of columns to freeze.</param>
		public void FreezePanes(string cellName, int freezedRows, int freezedColumns)
		{
			// The model applies the freeze; the cached pixel sums are then rebuilt from the
			// current FrozenRows and FrozenCols, which this overload does not itself change.
			m_Worksheet.opc(cellName, freezedRows, freezedColumns);
			RecalculateFreezeSizes();
		}

		internal void RecalculateFreezeSizes()
		{
			// Sums the heights of rows 0..FrozenRows-1 and the widths of columns 0..FrozenCols-1;
			// frozen rows of 20 and 25 pixels give 45. Both caches end holding real sums, never
			// the -1 marker.
			m_FrozenRowsHeight = 0;
			for (int i = 0; i < FrozenRows; i++)
			{
				m_FrozenRowsHeight += this.GetRowHeight(i);
			}
			m_FrozenColsWidth = 0;
			for (int i = 0; i < FrozenCols; i++)
			{
				m_FrozenColsWidth += this.GetColumnWidth(i);
			}
		}

		internal int GetFrozenRowPixels()
		{
			// The cache is filled on first use; SetFrozenRows and SetFrozenColumns refresh it
			// whenever the frozen counts change.
			if (m_FrozenRowsHeight == -1)
			{
				RecalculateFreezeSizes();
			}
			return m_FrozenRowsHeight;
		}

		internal int GetFrozenColumnPixels()
		{
			if (m_FrozenColsWidth == -1)
			{
				RecalculateFreezeSizes();
			}
			return m_FrozenColsWidth;
		}
		/// <summary>
		/// Freezes panes at the specified location.
		/// </summary>
		/// <param name="row">Row where the split occurs.</param>
		/// <param name="column">Column where the split occurs.</param>
		/// <param name="freezedRows">Number of rows to freeze.</param>
		/// <param name="freezedColumns">Number of columns to freeze.</param>
		public void FreezePanes(int row, int column, int freezedRows, int freezedColumns)
		{
			m_Worksheet.opc(row, column, freezedRows, freezedColumns);
			RecalculateFreezeSizes();
		}

		/// <summary>
		/// Returns freezed panes status.
		/// </summary>
		public bool GetFreezedPanes(out int row, out int column, out int freezedRows, out int freezedColumns)
		{
			return m_Worksheet.opc(out row, out column, out freezedRows, out freezedColumns);
		}

		/// <summary>
		/// Pictures collection.
		/// </summary>
		public GridPictureCollection Pictures
		{
			get
			{
				if (m_GridPictureCollection == null)
				{
					m_GridPictureCollection = new GridPictureCollection(this, m_Worksheet.ore());
				}
				return m_GridPictureCollection;
			}
		}

		/// <summary>
		/// Shapes collection.
		/// </summary>
		public GridShapeCollection Shapes
		{
			get
			{
				if (m_ShapeCollection == null)
				{
					m_ShapeCollection = new GridShapeCollection(m_Worksheet.ork());
				}
				return m_ShapeCollection;
			}
		}

		internal void RefreshObjects()
		{
			// Reading each property creates its wrapper if it does not exist yet, then the wrapper
			// is synchronised with the model.
			this.Shapes.SyncShapes();
			this.Pictures.SyncWithNative();
			this.Hyperlinks.SyncInnerList();
		}

		/// <summary>
		/// Hyperlinks collection.
		/// </summary>
		public GridHyperlinkCollection Hyperlinks
		{
			get
			{
				if (m_GridHyperlinkCollection == null)
				{
					m_GridHyperlinkCollection = new GridHyperlinkCollection(m_Worksheet.oqj());
				}
				return m_GridHyperlinkCollection;
			}
		}

		/// <summary>
		/// Validations collection.
		/// </summary>
		public GridValidationCollection Validations
		{
			get
			{
				if (m_GridValidationCollection == null)
				{
					m_GridValidationCollection = new GridValidationCollection(this, m_Worksheet.orr());
				}
				return m_GridValidationCollection;
			}
		}

		public RowFilterSettings RowFilter
		{
			get
			{
				if (m_RowFilter == null)
				{
					m_RowFilter = new RowFilterSettings(this);
				}
				return m_RowFilter;
			}
		}

		/// <summary>
		/// Sets auto filter.
		/// </summary>
		/// <param name="row">Autofitter header row</param>
		/// <param name="startColumn">Autofitter start column</param>
		/// <param name="endColumn">Autofitter end column</param>
		public void AddAutoFilter(int row, int startColumn, int endColumn)
		{
			// The range goes to the model first, then the grid's autofilter switch is turned on.
			m_Worksheet.oqn().bnjm(row, startColumn, endColumn);
			RowFilter.EnableAutoFilter = true;
		}
		internal void EnableFilterIfAny()
		{
			// Turns the grid autofilter on only when the model already reports a positive count;
			// this method never turns it off.
			if (m_Worksheet.oqn().bnkc() > 0)
			{
				RowFilter.EnableAutoFilter = true;
			}
		}
		/// <summary>
		/// Filter rows with string criteria for the specified column in the autofilter.
		/// </summary>
		/// <param name="column">Column index</param>
		/// <param name="criteria">Filtering criteria string.</param>
		public void FilterString(int column, string criteria)
		{
			// Converts an absolute column to a field index by subtracting bhly of the autofilter
			// range, the value ClearMergeMarks passes as a start column; with the range starting
			// at column 2, column 5 becomes field 3.
			int index = column - m_Worksheet.oqn().bnke().bhly;
			ApplyFilterString(index, criteria);
		}

		/// <summary>
		/// Refreshes the visibility of the rows and the caption of autofilterdropdowns.
		/// </summary>
		public void RefreshFilter()
		{
			// The model applies its filters first, the desktop is invalidated, and then the list
			// of rows handed to the desktop is rebuilt.
			m_Worksheet.oqn().bnjx();
			GridDesktop.Invalidate();
			RefreshHiddenRows();
		}

		private void RefreshHiddenRows()
		{
			// Collects every row in the filter range whose IsLocked() is false and passes the
			// indices as an array to the desktop's ccos.
			int i, endRow;
			List<int> lines = new List<int>();
			int beginRow;
			RowCollection2 rows = m_Worksheet.opj().aify();
			endRow = m_Worksheet.oqn().bnke().bhlx;
			beginRow = m_Worksheet.oqn().bnke().bhlw;
			// When the range's first and last rows are equal the scan continues to the model's
			// aihe() row instead of stopping at that single row.
			if (endRow == beginRow)
			{
				endRow = m_Worksheet.opj().aihe();
			}
			for (i = beginRow; i <= endRow; i++)
			{
				if (!rows[i].IsLocked())
				{
					lines.Add(i);
				}
			}
			this.GridDesktop.ccos(lines.ToArray());
		}
		/// <summary>
		/// Remove the autofilters.
		/// </summary>
		public void RemoveAutoFilter()
		{
			// Removes the model's autofilter, forgets the remembered exclusions of every column
			// and turns the grid switch off.
			m_Worksheet.oqo();
			filterSelections.Clear();
			RowFilter.EnableAutoFilter = false;
		}

		public void ResetFilter(int fieldIndex)
		{
			// Resets the field's filter to All; remembered exclusions are keyed by absolute
			// column, so the key is the range start column plus fieldIndex.
			m_Worksheet.oqn().bnjz()[fieldIndex].arkc(ElementKind7.All);
			int c = m_Worksheet.oqn().bnke().bhly + fieldIndex;
			filterSelections.Remove(c);
		}

		public void ResetFilters(int startFieldIndex, int endFildIndex)
		{
			// Inclusive on both ends; each field is reset and its remembered exclusions dropped as
			// in ResetFilter.
			for (int i = startFieldIndex; i <= endFildIndex; i++)
			{
				m_Worksheet.oqn().bnjz()[i].arkc(ElementKind7.All);
				int c = m_Worksheet.oqn().bnke().bhly + i;
				filterSelections.Remove(c);
			}
		}

		internal void ResetAllFilters()
		{
			// Clears all model filters and every remembered exclusion in one step.
			m_Worksheet.oqn().bnjv();
			filterSelections.Clear();
		}

		public void AddCustomFilter(int startrow, int startcolumn, object[] critiras, GridFilterOperatorType[] filterOperatorTypes)
		{
			// One criterion per consecutive column: the range spans critiras.Length columns from
			// startcolumn, and criterion i goes to field i with the operator cast through its
			// integer value to CompareOp, so filterOperatorTypes needs at least as many entries.
			int num = critiras.Length;
			m_Worksheet.oqn().bnjm(startrow, startcolumn, startcolumn + num - 1);
			for (int i = 0; i < num; i++)
			{
				int filterOperatorType = (int)filterOperatorTypes[i];
				m_Worksheet.oqn().bnjm(i, (CompareOp)filterOperatorType, critiras[i]);
			}
		}

		public void AddCustomFilter(int row, string critira)
		{
			int len;
			int[] columns;
			int j, iCopy;
			// Parts are separated by ';'; GetCriteria turns each part into a column and a value.
			// The range spans the first part's column to the last part's column and each value
			// goes to field column minus the first column, so the first part has to name the
			// smallest column.
			string[] strValues = critira.Split(new char[] { ';' });
			len = strValues.Length;
			columns = new int[len];
			string[] tempVC = new string[len];
			for (j = 0; j < len; j++)
			{
				GetCriteria(strValues[j], columns, j, tempVC);
			}
			m_Worksheet.oqn().bnjm(row, columns[0], columns[len - 1]);
			for (iCopy = 0; iCopy < len; iCopy++)
			{
				string tempVS = tempVC[iCopy];
				this.ApplyFilterString(columns[iCopy] - columns[0], tempVS);
			}
		}

		private void ApplyFilterString(int a, string critira)
		{
			CodeEmitter2 column;
			int j;
			FilterCriteria cc;
			ArgumentSource o;
			// Criteria holding commas, such as two values joined by one comma, become a custom
			// filter with one Equal condition per value on field a; criteria without a comma go to
			// the model's bnjr as a single string.
			string[] strValues = critira.Split(new char[] { ',' });
			int len = strValues.Length;
			if (len >= 2)
			{
				column = m_Worksheet.oqn().bnjz()[a];
				cc = new FilterCriteria(column);
				cc.maf(false);
				for (j = 0; j < len; j++)
				{
					o = new ArgumentSource(column);
					o.amem((object)strValues[j]);
					o.amem(CompareOp.Equal);
					cc.maf(o);
				}
				column.arkc(ElementKind7.Custom);
				column.cdhy = cc;
				return;
			}
			m_Worksheet.oqn().bnjr(a, critira);
		}

		private void GetCriteria(string s, int[] columns, int arrIndex, string[] tempVC)
		{
			// Splits the part at its first '='; the left side minus its first four characters is
			// parsed as the column index, and a non-integer raises FormulaException. The trimmed
			// right side is the value.
			int index = s.IndexOf('=');
			string strTemp = s.Substring(0, index);
			strTemp = strTemp.Substring(4);
			int c = 0;
			try
			{
				c = int.Parse(strTemp);
			}
			catch (Exception)
			{
				throw new FormulaException(ErrorKind.Formula, StringPool.Lookup(-187769763));
			}
			columns[arrIndex] = c;
			string tempVS = s.Substring(index + 1);
			tempVS = tempVS.Trim();
			// When the value starts and ends with the given markers, both markers are removed.
			if (tempVS.StartsWith(StringPool.Lookup(-187749581)) && tempVS.EndsWith(StringPool.Lookup(-187749573)))
			{
				// Keeps the text after the first character and drops as many trailing characters
				// as the end marker has; a seven-character value with a one-character end marker
				// leaves five characters from index 1. Math.Max keeps the length from going
				// negative.
				tempVS = tempVS.Substring(1, Math.Max(0, tempVS.Length - 1 - StringPool.Lookup(-187749573).Length));
			}
			tempVC[arrIndex] = tempVS;
		}
		/// <summary>
		/// Specifies the visibility of a worksheet.
		/// </summary>
		public bool Visible
		{
			get { return m_Worksheet.oqv(); }
			set { m_Worksheet.oqr(value); }
		}

		public bool IsVeryHidden
		{
			get { return m_Worksheet.oqw(); }
			// Setting true marks the sheet very hidden; setting false acts only when it is very
			// hidden and then makes it visible, otherwise the state is left alone.
			set
			{
				if (value)
					m_Worksheet.opc(FillStyle2.VeryHidden);
				else if (m_Worksheet.oqw())
					m_Worksheet.oqr(true);
			}
		}

		public void MoveTo(int index)
		{
			m_Worksheet.opw(index);
		}

		public int FirstVisibleRow
		{
			get { return m_Worksheet.orv(); }
			set { m_Worksheet.opx(value); }
		}

		public int FirstVisibleColumn
		{
			get { return m_Worksheet.orw(); }
			set { m_Worksheet.opy(value); }
		}

		public int Zoom
		{
			get { return m_Worksheet.orx(); }
			set
			{
				//MUST push value to the sheet first,
				//because it will check Max, and Min
				m_Worksheet.opq(value);
				this.GridDesktop.ccot(value);
				this.GridDesktop.Invalidate();
			}
		}

		/// <summary>
		/// Sheet-tab color
		/// </summary>
		public Color TabColor
		{
			get { return m_Worksheet.osc(); }
			set { m_Worksheet.opc(value); }
		}

		public void ClearComments()
		{
			m_Worksheet.oqz();
		}

		/// <summary>
		/// The codename of the worksheet.
		/// </summary>
		public string CodeName
		{
			get { return m_Worksheet.osf(); }
		}

		/// <summary>
		/// The background image of the worksheet.
		/// </summary>
		public byte[] BackgroundImage
		{
			get { return m_Worksheet.osk(); }
			set { m_Worksheet.opp(value); }
		}

		/// <summary>
		/// Calculates the formula
		/// </summary>
		/// <param name="formula">The formula to be calculated.</param>
		/// <returns>The value which is calculated by the input formula.</returns>
		public object CalculateFormula(string formula)
		{
			return m_Worksheet.opz(formula);
		}

		/// <summary>
		/// Protects the worksheet.
		/// </summary>
		public void SetProtect()
		{
			m_Worksheet.opp(NameAction.All);
		}

		/// <summary>
		/// Unprotects the worksheet.
		/// </summary>
		public void UnProtect()
		{
			m_Worksheet.oro();
		}

		public void AutoFitColumn(int columnIndex, int firstRow, int lastRow)
		{
			m_Worksheet.opc(columnIndex, firstRow, lastRow);
		}

		public void AutoFitColumn(int columnIndex)
		{
			m_Worksheet.opr(columnIndex);
		}

		public void AutoFitColumns()
		{
			m_Worksheet.oqk();
		}

		public void AutoFitColumns(int firstColumn, int lastColumn)
		{
			m_Worksheet.opc(firstColumn, lastColumn);
		}

		public void AutoFitColumns(int firstRow, int firstColumn, int lastRow, int lastColumn)
		{
			m_Worksheet.opp(firstRow, firstColumn, lastRow, lastColumn);
		}

		public void AutoFitRows()
		{
			m_Worksheet.oql();
		}

		public void AutoFitRowsMerged()
		{
			// Row auto-fit with cdjw set on the layout options; AutoFitRowsForShrink passes
			// options with azkf(true) instead.
			m_Worksheet.opp(new LayoutOptions() { cdjw = true });
		}

		internal void AutoFitRowsForShrink()
		{
			LayoutOptions arg = new LayoutOptions();
			arg.azkf(true);
			m_Worksheet.opp(arg);
		}
		/// <summary>
		/// auto-fit a row
		/// </summary>
		/// <param name="rowIndex"></param>
		public void AutoFitRow(int rowIndex)
		{
			m_Worksheet.opu(rowIndex);
		}

		public void AutoFitRow(int rowIndex, int firstColumn, int lastColumn)
		{
			m_Worksheet.opp(rowIndex, firstColumn, lastColumn);
		}

		public void AutoFitRow(int startRow, int endRow, int startColumn, int endColumn)
		{
			m_Worksheet.opr(startRow, endRow, startColumn, endColumn);
		}

		public void AutoFitRows(int startRow, int endRow)
		{
			m_Worksheet.opp(startRow, endRow);
		}
		internal bool IsAllCellsReadonly()
		{
			return allCellsReadonly;
		}

		public void SetAllCellsReadonly()
		{
			// Switches to all-read-only mode and empties the exemption list; because that list is
			// static, the exemptions of every sheet are dropped, not just this one's.
			allCellsReadonly = true;
			ClearReadonlyOverrides();
		}

		public void SetAllCellsEditable()
		{
			// Switches back to per-cell mode and empties the static read-only list, dropping the
			// read-only marks of every sheet.
			allCellsReadonly = false;
			ClearEditableOverrides();
		}
		/// <summary>
		/// Get the column caption
		/// </summary>
		/// <param name="column">Column Index to get caption</param>
		/// <returns>Return The specified column caption. Or return null.</returns>
		public string GetColumnCaption(int column)
		{
			if (m_ColumnCaptions == null)
			{
				// Before any caption is set an empty string is returned; afterwards a column
				// without a caption yields null from the SortedList lookup.
				return string.Empty;
			}
			return (string)m_ColumnCaptions[column];
		}
		/// <summary>
		/// Set the column caption
		/// </summary>
		/// <param name="column">Column Index to set caption</param>
		/// <param name="caption">the caption to set</param>
		public void SetColumnCaption(int column, string caption)
		{
			if (m_ColumnCaptions == null)
			{
				m_ColumnCaptions = new SortedList();
			}
			m_ColumnCaptions[column] = caption;
		}

		public GridPivotTableCollection PivotTables
		{
			get
			{
				// Builds a new wrapper on every read, unlike the lazily cached collections above,
				// so two reads give different wrapper objects.
				GridPivotTableCollection pivotTables = new GridPivotTableCollection(m_Worksheet.opl());
				return pivotTables;
			}
		}

		internal static void ClearEditableOverrides()
		{
			m_EditableOverrides.Clear();
		}
		internal static void ClearReadonlyOverrides()
		{
			m_ReadonlyOverrides.Clear();
		}

		internal bool IsReadonlyOverride(int r, int c)
		{
			// The key joins the sheet Name, the row and the column with two pool separators, so a
			// stored override is found only under the name the sheet had when it was set.
			string key = this.Name + StringPool.Lookup(-187701736) + r.ToString() + StringPool.Lookup(-187749589) + c.ToString();
			return m_ReadonlyOverrides.Contains(key);
		}

		internal void SetReadonlyOverride(int r, int c, bool value)
		{
			string key = this.Name + StringPool.Lookup(-187701736) + r.ToString() + StringPool.Lookup(-187749589) + c.ToString();
			// Adding is guarded by Contains, so a cell appears at most once.
			if (value)
			{
				// Each cell is stored at most once, so a single Remove clears its override.
				if (!m_ReadonlyOverrides.Contains(key))
					m_ReadonlyOverrides.Add(key);
				return;
			}
			m_ReadonlyOverrides.Remove(key);
		}

		internal bool IsEditableOverride(int r, int c)
		{
			string key = this.Name + StringPool.Lookup(-187701736) + r.ToString() + StringPool.Lookup(-187749589) + c.ToString();
			return m_EditableOverrides.Contains(key);
		}

		internal void SetEditableOverride(int r, int c, bool value)
		{
			// Same key scheme as the read-only overrides; true adds the key once and false removes
			// it.
			string key = this.Name + StringPool.Lookup(-187701736) + r.ToString() + StringPool.Lookup(-187749589) + c.ToString();
			if (value)
			{
				if (!m_EditableOverrides.Contains(key))
					m_EditableOverrides.Add(key);
				return;
			}
			m_EditableOverrides.Remove(key);
		}
		/// <summary>
		/// Determines whether the specified cell is readonly or not.
		/// </summary>
		/// <param name="row">Row index of the cell to determine readonly or not</param>
		/// <param name="column">Column index of the cell to determine readonly or not</param>
		/// <returns>Returns a value indicating whether the cell is readonly</returns>
		public bool GetIsReadonly(int row, int column)
		{
			// Two modes. In all-read-only mode a cell is read-only unless it is exempted;
			// otherwise it is read-only only when listed as an editable override. After
			// SetAllCellsReadonly, SetIsReadonly(1, 2, false) exempts (1, 2), and GetIsReadonly(1,
			// 2) returns false.
			if (IsAllCellsReadonly())
			{
				return !IsReadonlyOverride(row, column);
			}
			return IsEditableOverride(row, column);
		}
		/// <summary>
		/// set the specified cell readonly or not.
		/// </summary>
		/// <param name="row">Row index of the cell to set readonly or not</param>
		/// <param name="column">Column  index of the cell to set readonly or not</param>
		/// <param name="value">specifies whether the cell should be readonly or not</param>
		public void SetIsReadonly(int row, int column, bool value)
		{
			// The value is negated in all-read-only mode because that list stores exemptions, the
			// cells that are not read-only.
			if (IsAllCellsReadonly())
			{
				SetReadonlyOverride(row, column, !value);
				return;
			}
			SetEditableOverride(row, column, value);
		}
		/// <summary>
		/// Get the GridDesktop.
		/// For internal use.
		/// </summary>
		public GridDesktop GridDesktop
		{
			get { return m_GridDesktop; }
		}

		/// <summary>
		/// The ColumnsCount.
		/// This is the max column index.+1.
		/// For internal use.
		/// </summary>
		public int ColumnsCount
		{
			// With lastColumnIndex at -1 this returns 0; setting 16 stores 15.
			get { return lastColumnIndex + 1; }
			set { lastColumnIndex = value - 1; }
		}

		/// <summary>
		/// The RowsCount.
		/// This is the max rows index.+1.
		/// For internal use.
		/// </summary>
		public int RowsCount
		{
			// With lastRowIndex at -1 this returns 0; setting 256 stores 255.
			get { return lastRowIndex + 1; }
			set { lastRowIndex = value - 1; }
		}

		internal void ExpandColumns(int col)
		{
			// Only grows: a column index at or above 1023, or one not beyond the current last
			// index, leaves the count unchanged.
			if (lastColumnIndex < col && col < 1023)
			{
				lastColumnIndex = col;
			}
		}

		internal void ExpandRows(int row)
		{
			// Only grows: a row index at or above 1048575, or one not beyond the current last
			// index, leaves the count unchanged.
			if (lastRowIndex < row && row < 1048575)
			{
				lastRowIndex = row;
			}
		}

		/// <summary>
		/// FrozenRows
		/// </summary>
		public int FrozenRows
		{
			get { return m_FrozenRows; }
			set { this.SetFrozenRows(value, true); }
		}

		internal void SetFrozenRows(int row, bool addToUndo)
		{
			// Negative counts are ignored and counts above RowsCount are clamped to it, so with 10
			// rows a request for 12 freezes 10. The previous count is kept for the undo record,
			// then the caches are rebuilt and the bottom offset cache cleared before the desktop
			// updates.
			if (row < 0)
				return;
			int oldRow = m_FrozenRows;
			if (RowsCount < row)
				m_FrozenRows = RowsCount;
			else
				m_FrozenRows = row;
			if (addToUndo && m_GridDesktop.EnableUndo)
			{
				WorksheetRangeVisibility undo = WorksheetRangeVisibility.Create(this, true, oldRow, row);
				m_GridDesktop.UndoManager.ccur(undo);
			}
			RecalculateFreezeSizes();
			ResetBottomFrozenRows();
			m_GridDesktop.ccpo();
			m_GridDesktop.Invalidate();
		}

		public int FrozenCols
		{
			get { return m_FrozenCols; }
			set { this.SetFrozenColumns(value, true); }
		}

		internal void SetFrozenColumns(int col, bool addToUndo)
		{
			// Column counterpart of SetFrozenRows: negative values are ignored, values above
			// ColumnsCount are clamped, undo is recorded only when both addToUndo and EnableUndo
			// hold, and the right offset cache is cleared.
			if (col < 0)
				return;
			int oldCol = m_FrozenCols;
			if (ColumnsCount < col)
				m_FrozenCols = ColumnsCount;
			else
				m_FrozenCols = col;
			if (addToUndo && m_GridDesktop.EnableUndo)
			{
				WorksheetRangeVisibility undo = WorksheetRangeVisibility.Create(this, false, oldCol, col);
				m_GridDesktop.UndoManager.ccur(undo);
			}
			RecalculateFreezeSizes();
			ResetRightFrozenCols();
			m_GridDesktop.ccpo();
			m_GridDesktop.Invalidate();
		}

		internal int GetRowHeight(int row)
		{
			int i = row;
			// Negative indices return GridRow.DEFAULT_HEIGHT instead of querying the model.
			if (i < 0)
			{
				return GridRow.DEFAULT_HEIGHT;
			}
			return m_Worksheet.opj().aigq(row);
		}

		internal int GetColumnWidth(int column)
		{
			int i = column;
			// Negative indices return GridColumn.DEFAULT_WIDTH instead of querying the model.
			if (i < 0)
			{
				return GridColumn.DEFAULT_WIDTH;
			}
			return m_Worksheet.opj().aigv(column);
		}

		internal Style GetCellStyle(Row rowData, int row, int col)
		{
			// Points m_CellContext at the bare row and column when rowData is null, at the row
			// data and column when the cell does not exist, or at the row data and the cell
			// itself; then CellEditor.tom runs twice, the second time with a protection flag and a
			// fixed mask, and the resulting format is wrapped in a Style.
			if (rowData == null)
			{
				m_CellContext.aaqd(row);
				m_CellContext.aaqe(col);
			}
			else
			{
				m_CellContext.aaqd(rowData.Data);
				CellEditor cb = rowData.RequireCell(col);
				if (cb == null)
				{
					m_CellContext.aaqe(col);
				}
				else
				{
					m_CellContext.aaqe(cb.Cell);
				}
			}
			CellEditor.tom(m_CellContext);
			CellEditor.tom(m_CellContext, BorderFlags3.Protection, -196609);
			return new Style(m_CellContext.aaqa);
		}
		internal HandleInfo BuildCellStyle(Row rowData, int row, int col)
		{
			// Same context setup as GetCellStyle. A missing cell returns only the format; an
			// existing cell also gets its value object and the text formatted through
			// m_RenderContext after a fresh appender is handed to it.
			CellEditor cb = null;
			if (rowData == null)
			{
				m_CellContext.aaqd(row);
				m_CellContext.aaqe(col);
			}
			else
			{
				m_CellContext.aaqd(rowData.Data);
				cb = rowData.RequireCell(col);
				if (cb == null)
				{
					m_CellContext.aaqe(col);
				}
				else
				{
					m_CellContext.aaqe(cb.Cell);
				}
			}
			CellEditor.tom(m_CellContext);
			CellEditor.tom(m_CellContext, BorderFlags3.Protection, -196609);
			CellFormat7 st = m_CellContext.aaqa;
			if (cb == null)
				return new HandleInfo(st);
			ITextAppender vs = new er(m_Worksheet.opj(), row, col, m_CellContext.aaqa, m_CellContext.aapz && m_CellContext.aapw == 15);
			m_RenderContext.aymu(vs);
			return new HandleInfo(st, cb.GetValueObject(), CellEditor.tom(cb.Cell.akua(), m_RenderContext, st, m_Worksheet.opj(), false));
		}
		internal object GetCellValue(int row, int col)
		{
			// Fetches the row data with all three options true and delegates to ReadCellValue.
			Row rowData = this.GetSheetModel().opj().aify().GetCellWithOptions(row, true, true, true);
			return ReadCellValue(rowData, row, col);
		}
		internal object ReadCellValue(Row rowData, int row, int col)
		{
			CellEditor cb = null;
			// Returns null when the row or the cell is missing, the formula text while
			// IsFormulaCurrent holds, and the stored value otherwise.
			if (rowData == null)
			{
				return null;
			}
			cb = rowData.RequireCell(col);
			if (cb == null)
			{
				return null;
			}
			if (cb.IsFormulaCurrent())
			{
				return cb.GetFormulaText();
			}
			return cb.GetValueObject();
		}
		internal string GetCellText(Row rowData, int row, int col)
		{
			// The displayed text is the name of the HandleInfo built by BuildCellStyle, so it is
			// empty-cell aware in the same way.
			return this.BuildCellStyle(rowData, row, col).GetName();
		}
		internal ArrayList GetDrawables(RangeContext sr, RectangleF cutRc, string key)
		{
			// Looks up key in sr.aaqb; when found, the list akra returns for cutRc gets the
			// element itself appended last. A missing key, or akra returning null, gives null.
			ChartElement tempShape = (ChartElement)sr.aaqb[key];
			if (tempShape != null)
			{
				ArrayList alRects = tempShape.akra(cutRc);
				if (alRects != null)
				{
					alRects.Add(tempShape);
				}
				return alRects;
			}
			return null;
		}

		internal GridFont GetCellFont(Row rowData, int row, int col)
		{
			Style style = this.GetCellStyle(rowData, row, col);
			if (style != null)
			{
				return style.GetFont();
			}
			return null;
		}

		public bool IsCellFocused()
		{
			int column, row;
			column = m_FocusedCell.Column;
			row = m_FocusedCell.Row;
			// True only when both indices lie within 0..count-1, so (0, 0) on a sheet with no rows
			// is not focused.
			if (column > -1 && row > -1 && column < ColumnsCount && row < RowsCount)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Returns the focused cell object.
		/// </summary>
		/// <returns>returns the focused cell object.</returns>
		public GridCell GetFocusedCell()
		{
			return GetFocusedCellInternal();
		}

		internal GridCell GetFocusedCellInternal()
		{
			if (!this.IsCellFocused())
			{
				// Returns null rather than a cell when the focus lies outside the sheet.
				return null;
			}
			return this.Cells[m_FocusedCell.Row, m_FocusedCell.Column];
		}

		/// <summary>
		/// Returns the cell location by the coordinates.
		/// </summary>
		/// <param name="clientPoint">The location of the point in 
		/// the coordinate system of the GridDesktop.</param>
		public CellLocation GetCellLocationByClientPoint(Point clientPoint)
		{
			Point P = Point.Empty;
			return m_GridDesktop.ccos(clientPoint.X, clientPoint.Y, ref P);
		}

		/// <summary>
		/// Returns the location of the focused cell.
		/// </summary>
		/// <returns>The location of the focused cell</returns>
		public CellLocation GetFocusedCellLocation()
		{
			return m_FocusedCell;
		}

		/// <summary>
		/// Sets the active cell to do input. And 
		/// make the cell always stay in sight.
		/// </summary>
		/// <param name="cellLocation">A row and column location of 
		/// the active cell. The row and column indices are zero-based.</param>
		public void SetFocusedCell(CellLocation cellLocation)
		{
			// Public entry point: IsFirstPass clears the selection first, atmm selects the new
			// cell or its merge, and atml passes the row and column to the desktop's ccpp and
			// ccpo.
			FeatureFlags arg = new FeatureFlags();
			arg.IsFirstPass = true;
			arg.atml = true;
			arg.atmm = true;
			SetFocusedCellCore(cellLocation, arg);
		}
		internal void SetFocusedCellCore(CellLocation pos, FeatureFlags flags)
		{
			SetFocusedCellInternal(pos, flags);
		}
		internal void SetFocusedCellInternal(CellLocation pos, FeatureFlags flags)
		{
			// Positions at or beyond ColumnsCount or RowsCount are ignored without error. A locked
			// cell is refused unless flags.atmn is set. The old location is kept so the handler
			// from ccpd() gets both cells, and it fires only when they differ.
			if (pos.Column < ColumnsCount && pos.Row < RowsCount)
			{
				if (IsCellLockedAt(pos.Row, pos.Column) && !flags.atmn)
				{
					return;
				}
				if (flags.IsFirstPass)
				{
					ClearSelection();
				}
				CellLocation old_m_FocusedCell = m_FocusedCell;
				m_FocusedCell = pos;
				if (flags.atmm)
				{
					CellRange cellRange1 = new CellRange(m_FocusedCell.Row, m_FocusedCell.Column, m_FocusedCell.Row, m_FocusedCell.Column);
					CellRange cellRange2 = GetMergeForCell(m_FocusedCell);
					// A cell inside a merge selects the whole merge rather than the single cell.
					AddSelectionRange(cellRange2 != null ? cellRange2 : cellRange1);
				}
				if (old_m_FocusedCell != pos && this.GridDesktop.ccpd() != null)
				{
					GridCell cell = this.Cells[m_FocusedCell.Row, m_FocusedCell.Column];
					CellEventArgs e = new CellEventArgs(old_m_FocusedCell, cell);
					this.GridDesktop.ccpd().Invoke(this.GridDesktop, e);
				}
				if (flags.atml)
				{
					this.GridDesktop.ccpp(pos.Row);
					this.GridDesktop.ccpo(pos.Column);
				}
			}
		}

		internal void SetFocusedCellWithFlag(CellLocation pos, bool bInvalidate)
		{
			// bInvalidate is copied into atmn, so true lets the focus land on a locked cell; the
			// existing selection is not cleared first.
			FeatureFlags arg = new FeatureFlags();
			arg.atmm = true;
			arg.atmn = bInvalidate;
			SetFocusedCellCore(pos, arg);
		}

		internal void SetFocusedCellAt(int row, int col, bool bInvalidate)
		{
			SetFocusedCellWithFlag(new CellLocation(row, col), bInvalidate);
		}
		internal void SetFocusedCellSimple(CellLocation pos)
		{
			SetFocusedCellWithFlag(pos, false);
		}
		internal void SetFocusedCellRC(int row, int col)
		{
			SetFocusedCellSimple(new CellLocation(row, col));
		}
		internal void SetFocusedCellNoScroll(CellLocation pos)
		{
			// With a new FeatureFlags left as it is, only the bounds check, the locked check, the
			// focus change and its event apply; no selection is added.
			FeatureFlags arg = new FeatureFlags();
			SetFocusedCellCore(pos, arg);
		}
		internal void SetFocusedCellNoScrollRC(int row, int col)
		{
			SetFocusedCellNoScroll(new CellLocation(row, col));
		}
		internal void SelectFocusedCell(CellLocation pos)
		{
			// Clears the selection and selects the new cell or its merge, without the atml calls
			// to the desktop.
			FeatureFlags arg = new FeatureFlags();
			arg.IsFirstPass = true;
			arg.atmm = true;
			SetFocusedCellCore(pos, arg);
		}

		public void SetFocusedCell(int row, int col)
		{
			this.SetFocusedCell(new CellLocation(row, col));
		}
		internal void MoveToMergeEdge(MoveDirection direction)
		{
			if (IsCellFocused())
			{
				CellLocation old = m_FocusedCell;
				// NavigateToAdjacentRange supplies a range and the focus moves to its edge in the
				// given direction, keeping the other coordinate; any other direction leaves the
				// focus as it was.
				CellRange cellRange = this.Cells.NavigateToAdjacentRange(direction);
				switch (direction)
				{
					case MoveDirection.Left:
						m_FocusedCell = new CellLocation(m_FocusedCell.Row, cellRange.StartColumn);
						break;
					case MoveDirection.Right:
						m_FocusedCell = new CellLocation(m_FocusedCell.Row, cellRange.EndColumn);
						break;
					case MoveDirection.Up:
						m_FocusedCell = new CellLocation(cellRange.StartRow, m_FocusedCell.Column);
						break;
					case MoveDirection.Down:
						m_FocusedCell = new CellLocation(cellRange.EndRow, m_FocusedCell.Column);
						break;
				}
				// The focus-change handler fires only when row or column actually changed.
				if (old.Column != m_FocusedCell.Column || old.Row != m_FocusedCell.Row)
				{
					if (this.GridDesktop.ccpd() != null)
					{
						CellEventArgs e = new CellEventArgs(old, this.Cells[m_FocusedCell.Row, m_FocusedCell.Column]);
						this.GridDesktop.ccpd().Invoke(this.GridDesktop, e);
					}
				}
			}
		}

		internal void MoveFocusRight()
		{
			if (IsCellFocused())
			{
				int currentMergeRangeEndIndex;
				CellRange mergedRange;
				bool bFind;
				CellLocation oldCell;
				CellLocation lastCell = GetFocusedCellLocation();
				// When the focused cell is merged the scan starts from the merge's last column, so
				// one step leaves the merge instead of landing inside it.
				mergedRange = GetMergeAt(lastCell);
				if (mergedRange != null)
				{
					m_FocusedCell.Column = mergedRange.EndColumn;
				}
				currentMergeRangeEndIndex = m_FocusedCell.Column;

				// When locked cells may be selected one step to the next column of positive width
				// is enough; otherwise the step repeats until an unlocked column is found or the
				// last column is reached.
				if (AllowSelectingLockedCell)
				{
					currentMergeRangeEndIndex = this.FindNavigableIndex(MoveDirection.Right, currentMergeRangeEndIndex);
				}
				else
				{
					bFind = false;
					while (!bFind && currentMergeRangeEndIndex < ColumnsCount - 1)
					{
						currentMergeRangeEndIndex = this.FindNavigableIndex(MoveDirection.Right, currentMergeRangeEndIndex);
						bFind = !this.IsCellLockedAt(m_FocusedCell.Row, currentMergeRangeEndIndex);
					}
				}
				// The event fires only when the column differs from the starting column, which is
				// already the merge's end column for a merged cell.
				if (currentMergeRangeEndIndex < ColumnsCount)
				{
					oldCell = m_FocusedCell;
					m_FocusedCell = new CellLocation(m_FocusedCell.Row, currentMergeRangeEndIndex);
					if (oldCell.Column != currentMergeRangeEndIndex
						&& this.GridDesktop.ccpd() != null)
					{
						CellEventArgs e = new CellEventArgs(oldCell, this.Cells[m_FocusedCell.Row, m_FocusedCell.Column]);
						this.GridDesktop.ccpd().Invoke(this.GridDesktop, e);
					}
				}
			}
		}

		internal void MoveFocusLeft()
		{
			if (IsCellFocused())
			{
				int currentMergeRangeEndIndex;
				CellRange mergedRange;
				bool bFind;
				CellLocation oldCell;
				CellLocation lastCell = GetFocusedCellLocation();
				// Mirror of MoveFocusRight: a merged focus starts from the merge's first column
				// and steps left, stopping at column 0.
				mergedRange = GetMergeAt(lastCell);
				if (mergedRange != null)
				{
					m_FocusedCell.Column = mergedRange.StartColumn;
				}

				currentMergeRangeEndIndex = m_FocusedCell.Column;

				if (AllowSelectingLockedCell)
				{
					currentMergeRangeEndIndex = this.FindNavigableIndex(MoveDirection.Left, currentMergeRangeEndIndex);
				}
				else
				{
					bFind = false;
					while (!bFind && currentMergeRangeEndIndex > 0)
					{
						currentMergeRangeEndIndex = this.FindNavigableIndex(MoveDirection.Left, currentMergeRangeEndIndex);
						bFind = !this.IsCellLockedAt(m_FocusedCell.Row, currentMergeRangeEndIndex);
					}
				}
				if (currentMergeRangeEndIndex >= 0)
				{
					oldCell = m_FocusedCell;
					m_FocusedCell = new CellLocation(m_FocusedCell.Row, currentMergeRangeEndIndex);
					if (oldCell.Column != currentMergeRangeEndIndex
						&& this.GridDesktop.ccpd() != null)
					{
						CellEventArgs e = new CellEventArgs(oldCell, this.Cells[m_FocusedCell.Row, m_FocusedCell.Column]);
						this.GridDesktop.ccpd().Invoke(this.GridDesktop, e);
					}
				}
			}
		}

		internal void MoveFocusDown()
		{
			if (IsCellFocused())
			{
				int currentMergeRangeEndIndex;
				CellRange mergedRange;
				bool bFind;
				CellLocation oldCell;
				CellLocation lastCell = GetFocusedCellLocation();
				// Row counterpart of MoveFocusRight: a merged focus starts from the merge's last
				// row and steps down through visible rows, bounded by RowsCount - 1.
				mergedRange = GetMergeAt(lastCell);
				if (mergedRange != null)
				{
					m_FocusedCell.Row = mergedRange.EndRow;
				}

				currentMergeRangeEndIndex = m_FocusedCell.Row;

				if (AllowSelectingLockedCell)
				{
					currentMergeRangeEndIndex = this.FindNavigableIndex(MoveDirection.Down, currentMergeRangeEndIndex);
				}
				else
				{
					bFind = false;
					while (!bFind && currentMergeRangeEndIndex < RowsCount - 1)
					{
						currentMergeRangeEndIndex = this.FindNavigableIndex(MoveDirection.Down, currentMergeRangeEndIndex);
						bFind = !this.IsCellLockedAt(currentMergeRangeEndIndex, m_FocusedCell.Column);
					}
				}
				if (currentMergeRangeEndIndex < RowsCount)
				{
					oldCell = m_FocusedCell;
					m_FocusedCell = new CellLocation(currentMergeRangeEndIndex, m_FocusedCell.Column);
					if (oldCell.Row != currentMergeRangeEndIndex
						&& this.GridDesktop.ccpd() != null)
					{
						CellEventArgs e = new CellEventArgs(oldCell, this.Cells[m_FocusedCell.Row, m_FocusedCell.Column]);
						this.GridDesktop.ccpd().Invoke(this.GridDesktop, e);
					}
				}
			}
		}

		internal void MoveFocusUp()
		{
			if (IsCellFocused())
			{
				int currentMergeRangeEndIndex;
				CellLocation oldCell;
				CellRange mergedRange;
				bool bFind;
				CellLocation lastCell = GetFocusedCellLocation();

				// Row counterpart of MoveFocusLeft: a merged focus starts from the merge's first
				// row and steps up through visible rows, stopping at row 0.
				mergedRange = GetMergeAt(lastCell);
				if (mergedRange != null)
				{
					m_FocusedCell.Row = mergedRange.StartRow;
				}

				currentMergeRangeEndIndex = m_FocusedCell.Row;

				if (AllowSelectingLockedCell)
				{
					currentMergeRangeEndIndex = this.FindNavigableIndex(MoveDirection.Up, currentMergeRangeEndIndex);
				}
				else
				{
					bFind = false;
					while (!bFind && currentMergeRangeEndIndex > 0)
					{
						currentMergeRangeEndIndex = this.FindNavigableIndex(MoveDirection.Up, currentMergeRangeEndIndex);
						bFind = !this.IsCellLockedAt(currentMergeRangeEndIndex, m_FocusedCell.Column);
					}
				}
				if (currentMergeRangeEndIndex >= 0)
				{
					oldCell = m_FocusedCell;
					m_FocusedCell = new CellLocation(currentMergeRangeEndIndex, m_FocusedCell.Column);
					if (oldCell.Row != currentMergeRangeEndIndex
						&& this.GridDesktop.ccpd() != null)
					{
						CellEventArgs e = new CellEventArgs(oldCell, this.Cells[m_FocusedCell.Row, m_FocusedCell.Column]);
						this.GridDesktop.ccpd().Invoke(this.GridDesktop, e);
					}
				}
			}
		}

		internal bool IsCellInMerge(CellLocation cl)
		{
			// Linear scan through GetMerge, which reads the grid list m_MergedCells.
			for (int i = 0; i < this.MergesCount; i++)
			{
				if (GetMerge(i).IsCellInside(cl))
				{
					return true;
				}
			}
			return false;
		}

		internal CellRange GetMergeAt(CellLocation cl)
		{
			// Returns the first merge in list order that contains cl, or null.
			for (int i = 0; i < this.MergesCount; i++)
			{
				CellRange range = GetMerge(i);
				if (range.IsCellInside(cl))
				{
					return range;
				}
			}
			return null;
		}

		public CellRange GetMergeByCell(int row, int col)
		{
			return this.GetMergeAt(new CellLocation(row, col));
		}

		public CellRange GetLastSelection()
		{
			// The active range is the last one added; an empty selection gives null.
			int i = m_SelectedRanges.Count - 1;
			if (i >= 0)
			{
				return m_SelectedRanges[i];
			}
			return null;
		}

		internal CellRangeCollection2 GetSelectionsInternal()
		{
			return m_SelectedRanges;
		}

		internal void AddSelectionRange(CellRange range)
		{
			m_SelectedRanges.AddRange(range);
		}

		internal void ReplaceLastSelection(CellRange range)
		{
			// Null is ignored; an identical last range is left in place; otherwise the last range
			// is swapped for range, and with no selection range is simply added.
			if (range == null)
			{
				return;
			}

			int end = m_SelectedRanges.Count - 1;
			if (end >= 0)
			{
				if (!m_SelectedRanges[end].IsSameRange(range))
				{
					m_SelectedRanges.RemoveAt(end);
					AddSelectionRange(range);
				}
			}
			else
			{
				AddSelectionRange(range);
			}
		}

		internal void ExtendSelection(CellRange range)
		{
			// Builds the new active range from the previous one, or from the focused cell when
			// nothing is selected, and range, then replaces the last selection with it.
			CellRange prevRange = GetLastSelection();
			if (prevRange == null)
				prevRange = new CellRange(m_FocusedCell, m_FocusedCell);
			int startCol = 0;
			int endCol = 0;
			int startRow = 0;
			int endRow = 0;
			// When range lies inside the previous range the selection may shrink, and each axis is
			// decided separately; columns keep their previous extent after an Up or Down step,
			// rows after a Left or Right step.
			if (range.Inside(prevRange))
			{
				if (m_SelectStyle == MoveDirection.Down || m_SelectStyle == MoveDirection.Up)
				{
					startCol = prevRange.StartColumn;
					endCol = prevRange.EndColumn;
				}
				else if (prevRange.StartColumn <= range.StartColumn && prevRange.EndColumn >= range.EndColumn)
				{
					// The side holding the focused cell is kept: previous columns 2..6 and range
					// column 4 give 2..4 with the focus at column 2, 4..6 with the focus at column
					// 6, and just the range when the focus is on one of its edges.
					if (m_FocusedCell.Column < range.StartColumn)
					{
						startCol = prevRange.StartColumn;
						endCol = range.EndColumn;
					}
					else if (m_FocusedCell.Column == range.StartColumn || m_FocusedCell.Column == range.EndColumn)
					{
						startCol = range.StartColumn;
						endCol = range.EndColumn;
					}
					else
					{
						startCol = range.StartColumn;
						endCol = prevRange.EndColumn;
					}
				}
				else
				{
					// If the previous range does not cover range on this axis, the union of both
					// is used.
					startCol = Math.Min(prevRange.StartColumn, range.StartColumn);
					endCol = Math.Max(prevRange.EndColumn, range.EndColumn);
				}
				if (m_SelectStyle == MoveDirection.Left || m_SelectStyle == MoveDirection.Right)
				{
					startRow = prevRange.StartRow;
					endRow = prevRange.EndRow;
				}
				else if (prevRange.StartRow <= range.StartRow && prevRange.EndRow >= range.EndRow)
				{
					if (m_FocusedCell.Row < range.StartRow)
					{
						startRow = prevRange.StartRow;
						endRow = range.EndRow;
					}
					else if (m_FocusedCell.Row == range.StartRow || m_FocusedCell.Row == range.EndRow)
					{
						startRow = range.StartRow;
						endRow = range.EndRow;
					}
					else
					{
						startRow = range.StartRow;
						endRow = prevRange.EndRow;
					}
				}
				else
				{
					startRow = Math.Min(prevRange.StartRow, range.StartRow);
					endRow = Math.Max(prevRange.EndRow, range.EndRow);
				}
			}
			else
			{
				// A range that reaches outside the previous one always yields the union on both
				// axes.
				startCol = Math.Min(prevRange.StartColumn, range.StartColumn);
				endCol = Math.Max(prevRange.EndColumn, range.EndColumn);
				startRow = Math.Min(prevRange.StartRow, range.StartRow);
				endRow = Math.Max(prevRange.EndRow, range.EndRow);
			}
			CellRange multiLast = new CellRange(startRow, startCol, endRow, endCol);
			this.ReplaceLastSelection(multiLast);
		}

		public ArrayList GetAllSelectedRanges()
		{
			// Copies the ranges into a new ArrayList, so adding to or removing from the returned
			// list leaves the selection unchanged.
			if (m_SelectedRanges == null)
				return null;
			ArrayList array = new ArrayList();
			array.AddRange(m_SelectedRanges);
			return array;
		}

		public void AddSelectedRange(CellRange cCellRange)
		{
			// The range is added without clearing earlier selections, and the focus moves to its
			// top-left corner pushed to at least the first visible row and column: a range at (0,
			// 0) with first visible row 5 focuses (5, 0).
			this.AddSelectionRange(cCellRange);
			int firstRow = this.GetFirstVisibleRowIgnoreHidden();
			int firstCol = this.GetFirstVisibleColumnIgnoreHidden();
			CellLocation pos = new CellLocation(Math.Max(cCellRange.StartRow, firstRow), Math.Max(cCellRange.StartColumn, firstCol));
			// The focus moves only when the computed corner is inside the sheet; the handler fires
			// only if it changed.
			if (pos.Column < ColumnsCount && pos.Row < RowsCount)
			{
				CellLocation old = m_FocusedCell;
				m_FocusedCell = pos;
				if (old != pos
					&& this.GridDesktop.ccpd() != null)
				{
					GridCell cell = this.Cells[m_FocusedCell.Row, m_FocusedCell.Column];
					CellEventArgs e = new CellEventArgs(old, cell);
					this.GridDesktop.ccpd().Invoke(this.GridDesktop, e);
				}
			}
		}

		public bool InSelection(CellLocation cellLocation)
		{
			foreach (CellRange range in m_SelectedRanges)
			{
				if (range.IsCellInside(cellLocation))
				{
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// Determines if the index of an column in collection of selections
		/// </summary>
		public bool ColInSelection(int index)
		{
			foreach (CellRange range in m_SelectedRanges)
			{
				if (range.ContainsColumn(index))
				{
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// Determines if the index of an row in collection of selections
		/// </summary>
		public bool RowInSelection(int index)
		{
			foreach (CellRange range in m_SelectedRanges)
			{
				if (range.ContainsRow(index))
				{
					return true;
				}
			}
			return false;
		}

		public void ClearSelection()
		{
			// The last range, or the focused cell as a one-cell range, is saved in
			// clearedSelection before the list is emptied, and the desktop's ccgx is reset to
			// null.
			CellRange lastRange = this.GetLastSelection();
			if (lastRange != null)
				clearedSelection = new CellRange(lastRange);
			else
			{
				CellLocation cl = this.GetFocusedCellLocation();
				clearedSelection = new CellRange(cl.Row, cl.Column, cl.Row, cl.Column);
			}
			if (m_SelectedRanges.Count > 0)
				m_SelectedRanges.Clear();
			this.GridDesktop.ccgx = null;
		}
		private CellRange NormalizeRange(CellLocation a, CellLocation b)
		{
			// Orders the corners: (5, 7) and (2, 3) give rows 2..5 and columns 3..7.
			CellRange c;
			int column0 = a.Column;
			int row0 = a.Row;
			int column1 = b.Column;
			int row1 = b.Row;
			c = new CellRange(row0, column0, row1, column1);
			if (column0 > column1)
			{
				c.StartColumn = column1;
				c.EndColumn = column0;
			}
			if (row0 > row1)
			{
				c.StartRow = row1;
				c.EndRow = row0;
			}
			return c;
		}

		internal CellRange UpdateSelectionRange(CellLocation a)
		{
			// With no selection the normalized range between the focus and a is added; otherwise
			// the last range is rewritten in place. Focus (4, 4) and a (1, 6) give rows 1..4 and
			// columns 4..6.
			CellRange b = null;
			int end = this.m_SelectedRanges.Count;
			if (end == 0)
			{
				b = NormalizeRange(m_FocusedCell, a);
				AddSelectionRange(b);
			}
			else
			{
				int row1 = a.Row;
				int row = m_FocusedCell.Row;
				int col1 = a.Column;
				int col = m_FocusedCell.Column;
				if (col1 > col)
				{
					int i = col1;
					col1 = col;
					col = i;
				}
				if (row1 > row)
				{
					int r = row1;
					row1 = row;
					row = r;
				}
				b = m_SelectedRanges[end - 1];
				b.StartColumn = col1;
				b.EndColumn = col;
				b.StartRow = row1;
				b.EndRow = row;
			}
			return b;
		}

		internal int FindNavigableIndex(MoveDirection direction, int index)
		{
			// Left, Right, Up and Down step first and skip zero-size entries, returning the
			// original index when nothing visible lies that way: Right from column 3 with 4 hidden
			// and 5 visible gives 5. Home and End scan from the first or last column and end at
			// ColumnsCount - 1 or 0 if nothing visible is found. PageUp and PageDown test the
			// start index itself first. Any other direction returns index unchanged.
			int p = index;
			switch (direction)
			{
				case MoveDirection.Left:
					while (p > 0)
					{
						p--;
						if (this.GetColumnWidth(p) > 0)
						{
							return p;
						}
					}
					break;
				case MoveDirection.Right:
					while (p < ColumnsCount - 1)
					{
						p++;
						if (this.GetColumnWidth(p) > 0)
						{
							return p;
						}
					}
					break;
				case MoveDirection.Up:
					while (p > 0)
					{
						p--;
						if (this.GetRowHeight(p) > 0)
						{
							return p;
						}
					}
					break;
				case MoveDirection.Down:
					while (p < RowsCount - 1)
					{
						p++;
						if (this.GetRowHeight(p) > 0)
						{
							return p;
						}
					}
					break;
				case MoveDirection.Home:
					for (p = 0; p < ColumnsCount - 1; p++)
					{
						if (this.GetColumnWidth(p) > 0)
						{
							return p;
						}
					}
					return p;
				case MoveDirection.End:
					for (p = ColumnsCount - 1; p > 0; p--)
					{
						if (this.GetColumnWidth(p) > 0)
						{
							return p;
						}
					}
					return p;
				case MoveDirection.PageUp:
					while (p > 0)
					{
						if (this.GetRowHeight(p) > 0)
						{
							return p;
						}
						p--;
					}
					return p;
				case MoveDirection.PageDown:
					while (p < RowsCount - 1)
					{
						if (this.GetRowHeight(p) > 0)
						{
							return p;
						}
						p++;
					}
					return p;
			}
			return index;
		}

		internal CellRange ExtendSelectionLeft()
		{
			// Stores Left as the step direction and returns the range to extend to. The start is
			// the edge of the last selection away from the focus: its end column when the focus
			// lies left of it, moved to a merge's start column, else its start column.
			this.SetMoveDirection(MoveDirection.Left);
			CellRange newLastRange = null;
			int index;
			CellRange lastRange = GetLastSelection();

			index = this.m_FocusedCell.Column;

			if (lastRange != null)
			{
				if (m_FocusedCell.Column < lastRange.EndColumn)
				{
					index = lastRange.EndColumn;
					newLastRange = this.GetMergeAt(new CellLocation(m_FocusedCell.Row, index));
					if (newLastRange != null)
					{
						index = newLastRange.StartColumn;
					}
				}
				else
				{
					index = lastRange.StartColumn;
				}
			}
			// One visible step in the stored direction; when the target is locked and locked cells
			// may not be selected, the unmoved index is used. The result is the merge at the
			// target, or a one-cell range.
			int newIndex = FindNavigableIndex(m_SelectStyle, index);
			CellLocation newCell = new CellLocation(m_FocusedCell.Row, newIndex);
			if (this.IsCellLockedAt(m_FocusedCell.Row, newIndex) && !AllowSelectingLockedCell)
			{
				newCell = new CellLocation(m_FocusedCell.Row, index);
			}
			newLastRange = GetMergeAt(newCell);
			if (newLastRange == null)
			{
				newLastRange = new CellRange(newCell, newCell);
			}
			return newLastRange;
		}

		internal void SetMoveDirection(MoveDirection direction)
		{
			m_SelectStyle = direction;
		}

		internal CellRange ExtendSelectionRight()
		{
			// Mirror of ExtendSelectionLeft: the start is the last selection's start column when
			// the focus lies right of it, moved to a merge's end column, else its end column.
			this.SetMoveDirection(MoveDirection.Right);
			CellRange newLastRange = null;
			int index;
			CellRange lastRange = GetLastSelection();

			index = this.m_FocusedCell.Column;

			if (lastRange != null)
			{
				if (m_FocusedCell.Column > lastRange.StartColumn)
				{
					index = lastRange.StartColumn;
					newLastRange = this.GetMergeAt(new CellLocation(m_FocusedCell.Row, index));
					if (newLastRange != null)
					{
						index = newLastRange.EndColumn;
					}
				}
				else
				{
					index = lastRange.EndColumn;
				}
			}
			int newIndex = FindNavigableIndex(m_SelectStyle, index);
			CellLocation newCell = new CellLocation(m_FocusedCell.Row, newIndex);
			if (this.IsCellLockedAt(m_FocusedCell.Row, newIndex) && !AllowSelectingLockedCell)
			{
				newCell = new CellLocation(m_FocusedCell.Row, index);
			}
			newLastRange = GetMergeAt(newCell);
			if (newLastRange == null)
			{
				newLastRange = new CellRange(newCell, newCell);
			}
			return newLastRange;
		}

		internal bool IsCellLocked(Row rowData, int row, int col)
		{
			// A cell that IsCellProtected reports is locked; otherwise it is locked only when the
			// sheet is protected and the cell style has CellLocked set.
			if (IsCellProtected(rowData, row, col))
			{
				return true;
			}
			Style style = this.GetCellStyle(rowData, row, col);
			return Protected && style.CellLocked;
		}

		internal bool IsCellLockedAt(int row, int col)
		{
			// Fetches the row data with all three options true before the locked check, so callers
			// need only indices.
			Row rowData = m_Worksheet.opj().aify().GetCellWithOptions(row, true, true, true);
			return IsCellLocked(rowData, row, col);
		}

		internal CellRange ExtendSelectionDown()
		{
			// Row counterpart of ExtendSelectionLeft: the start is the last selection's end row
			// when the focus lies above it, moved to a merge's start row, else its start row, and
			// the step uses the stored direction m_SelectStyle.
			this.SetMoveDirection(MoveDirection.Up);
			CellRange newLastRange = null;
			int index;
			CellRange lastRange = GetLastSelection();

			index = this.m_FocusedCell.Row;

			if (lastRange != null)
			{
				if (m_FocusedCell.Row < lastRange.EndRow)
				{
					index = lastRange.EndRow;
					newLastRange = this.GetMergeAt(new CellLocation(index, m_FocusedCell.Column));
					if (newLastRange != null)
					{
						index = newLastRange.StartRow;
					}
				}
				else
				{
					index = lastRange.StartRow;
				}
			}
			int newIndex = FindNavigableIndex(m_SelectStyle, index);
			CellLocation newCell = new CellLocation(newIndex, m_FocusedCell.Column);
			if (this.IsCellLockedAt(newIndex, m_FocusedCell.Column) && !AllowSelectingLockedCell)
			{
				newCell = new CellLocation(index, m_FocusedCell.Column);
			}
			newLastRange = GetMergeAt(newCell);
			if (newLastRange == null)
			{
				newLastRange = new CellRange(newCell, newCell);
			}
			return newLastRange;
		}

		internal CellRange ExtendSelectionUp()
		{
			// Row counterpart of ExtendSelectionRight: the start is the last selection's start row
			// when the focus lies below it, moved to a merge's end row, else its end row, and the
			// step uses the stored direction m_SelectStyle.
			this.SetMoveDirection(MoveDirection.Down);
			CellRange newLastRange = null;
			int index;
			CellRange lastRange = GetLastSelection();

			index = this.m_FocusedCell.Row;

			if (lastRange != null)
			{
				if (m_FocusedCell.Row > lastRange.StartRow)
				{
					index = lastRange.StartRow;
					newLastRange = this.GetMergeAt(new CellLocation(index, m_FocusedCell.Column));
					if (newLastRange != null)
					{
						index = newLastRange.EndRow;
					}
				}
				else
				{
					index = lastRange.EndRow;
				}
			}
			int newIndex = FindNavigableIndex(m_SelectStyle, index);
			CellLocation newCell = new CellLocation(newIndex, m_FocusedCell.Column);
			if (this.IsCellLockedAt(newIndex, m_FocusedCell.Column) && !AllowSelectingLockedCell)
			{
				newCell = new CellLocation(index, m_FocusedCell.Column);
			}
			newLastRange = GetMergeAt(newCell);
			if (newLastRange == null)
			{
				newLastRange = new CellRange(newCell, newCell);
			}
			return newLastRange;
		}

		/// <summary>
		/// This is used to show gridlines. 
		/// </summary>
		public bool ShowGridlines
		{
			get
			{
				return m_Worksheet.opr();
			}
			set
			{
				m_Worksheet.opp(value);
			}
		}
		/// <summary>
		/// This is used to show worksheet.
		/// </summary>
		public bool IsVisible
		{
			get
			{
				return m_Worksheet.oqv();
			}
			set
			{
				m_Worksheet.oqr(value);
			}
		}

		internal void ClearMergeMarks()
		{
			// Copies every merged area of the model into m_MergedCells through SetMergeState with
			// callNative false, so nothing is written back; single-cell areas are skipped by
			// SetMergeState.
			int count = m_Worksheet.opj().MergedAreaList.Count;
			for (int i = 0; i < count; i++)
			{
				CellRange6 area = (CellRange6)m_Worksheet.opj().MergedAreaList[i];
				CellRange range = new CellRange(area.bhlw, area.bhly, area.bhlx, area.bhlz);
				this.SetMergeState(range, false);
			}
		}

		internal void ResetMerges()
		{
			// Rebuilds the grid merge list from the model: the list is emptied, then reloaded from
			// the model's merged areas.
			m_MergedCells.Clear();
			ClearMergeMarks();
		}

		public void Merge(CellRange r)
		{
			this.SetMergeState(r, true);
		}

		internal void SetMergeState(CellRange r, bool callNative)
		{
			// Single-cell ranges are ignored. A copy of r is stored, so later changes to r do not
			// move the stored merge. The model gets the start and the row and column counts: rows
			// 2..4 and columns 1..3 give counts 3 and 3.
			if (r.Columns == 1 && r.Rows == 1) return;
			CellRange one = new CellRange(r.StartRow, r.StartColumn, r.EndRow, r.EndColumn);
			m_MergedCells.AddRange(one);
			if (callNative)
			{
				m_Worksheet.opj().aigy(r.StartRow, r.StartColumn, r.EndRow - r.StartRow + 1, r.EndColumn - r.StartColumn + 1);
			}
			m_GridDesktop.Invalidate();
		}
		public void Unmerge(CellRange r)
		{
			this.RemoveMergeState(r, true);
		}

		internal void RemoveMergeState(CellRange temp, bool callNative)
		{
			// The model is always unmerged here; callNative only decides whether the desktop is
			// invalidated.
			m_MergedCells.RemoveRange(temp);
			m_Worksheet.opj().aifl(temp.StartRow, temp.StartColumn, temp.EndRow - temp.StartRow + 1, temp.EndColumn - temp.StartColumn + 1);
			if (callNative)
				m_GridDesktop.Invalidate();
		}

		public void Unmerge(CellLocation location)
		{
			// Walks backwards because matching ranges are removed during the loop; each match is
			// unmerged in the model and the desktop is invalidated once at the end.
			for (int i = m_MergedCells.Count - 1; i >= 0; i--)
			{
				CellRange cellrange = m_MergedCells[i];
				if (cellrange.IsCellInside(location))
				{
					RemoveMergeState(cellrange, false);
				}
			}
			m_GridDesktop.Invalidate();
		}

		public void Unmerge(int row, int column)
		{
			CellLocation cellLocation = new CellLocation(row, column);
			Unmerge(cellLocation);
		}

		public void ClearMerges()
		{
			// Each stored merge is removed from the model before the list is emptied; with an
			// empty list nothing happens, not even an invalidate.
			if (m_MergedCells.Count > 0)
			{
				foreach (CellRange temp in m_MergedCells)
				{
					m_Worksheet.opj().aifl(temp.StartRow, temp.StartColumn, temp.EndRow - temp.StartRow + 1, temp.EndColumn - temp.StartColumn + 1);
				}
				m_MergedCells.Clear();
				m_GridDesktop.Invalidate();
			}
		}

		/// <summary>
		/// Determines if a cellLocation is in merged cell.
		/// </summary>
		public bool CellInMerged(CellLocation cl)
		{
			foreach (CellRange range in m_MergedCells)
			{
				if (range.IsCellInside(cl))
				{
					return true;
				}
			}
			return false;
		}

		internal CellRange GetMergeForCell(CellLocation focusedCell)
		{
			foreach (CellRange cr in m_MergedCells)
			{
				if (cr.IsCellInside(focusedCell))
				{
					return cr;
				}
			}
			return null;
		}

		internal CellRange GetMergeContaining(CellRange cr)
		{
			// Returns the first merge that wholly contains cr, or null.
			foreach (CellRange cr2 in m_MergedCells)
			{
				if (cr.Inside(cr2))
				{
					return cr2;
				}
			}
			return null;
		}

		internal int CountMergesIn(CellRange cr, ref bool needVert, ref bool needHoriz)
		{
			// needVert and needHoriz are only ever set to true, so callers have to start them
			// false; they report whether any counted merge spans several rows or several columns.
			int mergedCells = 0;
			foreach (CellRange temp in m_MergedCells)
			{
				if (temp.Inside(cr))
				{
					mergedCells++;
					if (temp.Rows > 1)
					{
						needVert = true;
					}
					if (temp.Columns > 1)
					{
						needHoriz = true;
					}
				}
			}
			return mergedCells;
		}

		/// <summary>
		/// return the row and column of merged cell
		/// sample 1: c1:d2 =>return 2*2
		/// sample 2: c1:d2 add one row=> merged cells= 3*2; return 0*0
		/// sample 3: c1:d2  change the row=> merged cells=2*2, return 0 * 0
		/// </summary>
		internal int[] GetUniformMergeSize(CellRange cr)
		{
			int[] res = new int[2];

			int rows = 0;
			int cols = 0;
			int mergedCells = 0;
			foreach (CellRange cr2 in m_MergedCells)
			{
				if (cr2.Inside(cr))
				{
					if (rows == 0)
					{
						rows = cr2.Rows;
						cols = cr2.Columns;
					}
					else if (rows != cr2.Rows || cols != cr2.Columns)
					{
						return res;
					}
					mergedCells++;
				}
			}
			// Four 2x2 merges inside a 4x4 range give 4 == (4/2)*(4/2), so {2, 2} is returned; a
			// 2x2 merge next to a 1x2 merge returns {0, 0} as soon as the sizes differ, and no
			// merge inside leaves rows at 0 and also gives {0, 0}.
			if (rows != 0 && mergedCells == (cr.Rows / rows) * (cr.Columns / cols))
			{
				res[0] = rows;
				res[1] = cols;
			}
			return res;
		}

		public int MergeFocused(CellLocation cl)
		{
			// Index in m_MergedCells of the first merge containing cl, or -1 when none does.
			for (int i = 0; i < m_MergedCells.Count; i++)
			{
				if (m_MergedCells[i].IsCellInside(cl))
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// Determines if an index of an column in collection of merges.
		/// </summary>
		public bool ColInMerged(int index)
		{
			foreach (CellRange range in m_MergedCells)
			{
				if (range.ContainsColumn(index))
				{
					return true;
				}
			}
			return false;
		}

		public bool RowInMerged(int index)
		{
			foreach (CellRange range in m_MergedCells)
			{
				if (range.ContainsRow(index))
				{
					return true;
				}
			}
			return false;
		}

		internal void DetachShapes()
		{
			// Comment shapes are skipped; every other shape and every picture has its rotation
			// reset. AttachShapes restores rotation for the same set of objects.
			foreach (Shape shape in this.Shapes)
			{
				if (shape.ccst() == ShapeKind4.Comment)
				{
					continue;
				}
				shape.ResetRotation();
			}
			foreach (GridPicture gridPictureTemp in this.Pictures)
			{
				gridPictureTemp.ResetRotation();
			}
		}

		internal void AttachShapes()
		{
			foreach (Shape shape in this.Shapes)
			{
				if (shape.ccst() == ShapeKind4.Comment)
				{
					continue;
				}
				shape.RestoreRotation();
			}
			foreach (GridPicture gridPictureTemp in this.Pictures)
			{
				gridPictureTemp.RestoreRotation();
			}
		}

		public int MergesCount
		{
			get { return m_MergedCells.Count; }
		}

		public CellRange GetMerge(int index)
		{
			int i = index;
			// Indices outside 0..MergesCount-1 return null instead of throwing.
			if (i < 0)
				return null;
			if (index >= m_MergedCells.Count)
				return null;
			return m_MergedCells[index];
		}

		public bool CellRangeInMerge(CellRange cr)
		{
			// Needs all four bounds to match exactly; a range that merely lies inside a merge
			// gives false.
			foreach (CellRange cr2 in m_MergedCells)
			{
				if (cr.StartColumn == cr2.StartColumn &&
					cr.StartRow == cr2.StartRow &&
					cr.EndColumn == cr2.EndColumn &&
					cr.EndRow == cr2.EndRow)
				{
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// Indicates whether a worksheet is protected or not.
		/// </summary>
		public bool Protected
		{
			get
			{
				return m_Worksheet.orq();
			}
			set
			{
				// True applies protection with NameAction.All through SetProtect; false calls
				// UnProtect.
				if (value)
				{
					this.SetProtect();
					return;
				}
				this.UnProtect();
			}
		}

		internal void ParseCellName(string cell, out int row, out int column)
		{
			DateConverter3.bbyy(cell, out row, out column);
		}

		internal void SetCellValue2(int row, int column, object value)
		{
			// Writes straight to the model cell, bypassing GridCells.
			m_Worksheet.opj()[row, column].toq(value);
		}

		public GridColumnCollection Columns
		{
			get
			{
				return this.Cells.Columns;
			}
		}

		public GridRowCollection Rows
		{
			get
			{
				return this.Cells.Rows;
			}
		}

		public void DataBind(object dataSource, string dataMember)
		{
			// Accepts IList or IListSource and resolves a DataView: a DataSet gives its first
			// table's default view when dataMember is null or empty, else the named table's; a
			// DataTable gives its DefaultView; a DataView is used itself and needs a table. Other
			// list types pass the type check but reach dv == null, and every failure throws
			// Exception.
			m_IsBinded = false;
			if (dataSource == null)
			{
				throw new Exception(StringPool.Lookup(-187769852));
			}
			if (dataSource != null && !(dataSource is IList) && !(dataSource is System.ComponentModel.IListSource))
			{
				throw new Exception(StringPool.Lookup(-187769626));
			}
			DataView dv = null;
			if (dataSource is DataSet)
			{
				DataSet ds = (DataSet)dataSource;
				if (ds.Tables.Count == 0)
				{
					throw new Exception(StringPool.Lookup(-187769656));
				}
				if (dataMember == null || dataMember == string.Empty)
				{
					dv = ds.Tables[0].DefaultView;
				}
				else
				{
					if (!ds.Tables.Contains(dataMember))
					{
						throw new Exception(StringPool.Lookup(-187769671));
					}
					dv = ds.Tables[dataMember].DefaultView;
				}
			}
			if (dataSource is DataTable)
			{
				dv = ((DataTable)dataSource).DefaultView;
			}
			if (dataSource is DataView)
			{
				dv = (DataView)dataSource;
				if (dv.Table == null)
					throw new Exception(StringPool.Lookup(-187768969));
			}
			if (dv == null)
			{
				throw new Exception(StringPool.Lookup(-187769050));
			}
			m_DataView = dv;
			m_DataSource = dataSource;
			m_DataMember = dataMember;
			BindDataView(dv);
		}

		public void DataUnbind()
		{
			// Clears the binding fields only; the cell values copied by BindDataView stay in the
			// sheet.
			m_DataView = null;
			m_DataSource = null;
			m_DataMember = string.Empty;
			m_IsBinded = false;
		}
		internal bool IsDataBound()
		{
			return m_IsBinded;
		}

		internal DataView GetDataView()
		{
			return m_DataView;
		}

		/// <summary>
		/// The data source that is bound to the worksheet.
		/// </summary>
		public object DataSource
		{
			get { return m_DataSource; }
		}

		public string DataMember
		{
			get { return m_DataMember; }
		}

		private void BindDataView(DataView dv)
		{
			// RowsCount and ColumnsCount become the view's row and column counts, then each value
			// is written through Cells[i, j].SetCellValue; DBNull values are not null and are
			// written too.
			DataTable dt = dv.Table;
			RowsCount = dv.Count;
			ColumnsCount = dt.Columns.Count;
			for (int i = 0; i < dv.Count; i++)
			{
				for (int j = 0; j < dt.Columns.Count; j++)
				{
					object obj = dv[i][j];
					if (obj != null)
					{
						this.Cells[i, j].SetCellValue(obj);
					}
				}
			}
			m_IsBinded = true;
		}

		internal void UpdateRowOutlineWidth()
		{
			// Outline level 2 gives (2 + 1) * 20 = 60 pixels.
			rowOutlineWidth = (this.m_RowsGroupInfoCollection.GetMaxLevel() + 1) * 20;
		}

		internal void UpdateColumnOutlineWidth()
		{
			columnOutlineWidth = (this.m_ColumnsGroupInfoCollection.GetMaxLevel() + 1) * 20;
		}

		internal void GroupColumnsInternal(int firstColumn, int lastColumn, bool isHidden)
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

		public void UngroupRows(int firstRow, int lastRow)
		{
			// Uses the undo manager's ccuo as addToUndo.
			UngroupRows(firstRow, lastRow, m_GridDesktop.UndoManager.ccuo);
		}

		public void UngroupColumns(int firstColumn, int lastColumn)
		{
			UngroupColumns(firstColumn, lastColumn, m_GridDesktop.UndoManager.ccuo);
		}

		/// <example>
		/// This sample group the status A1:A6.
		/// <code>
		/// [C#]
		/// Worksheet sheet = this.gridDesktop1.GetWorksheetByName("Sheet1");
		/// sheet.GroupRows(0, 5, 1, false);
		/// gridDesktop1.Invalidate();
		/// </code>
		/// </example>
		public void GroupRows(int firstRow, int lastRow, int outlineLevel, bool isHidden, bool addToUndo)
		{
			// The model is grouped first, then the outline list and its width are updated; undo is
			// recorded only when both addToUndo and EnableUndo hold.
			m_Worksheet.opj().aigy(firstRow, lastRow, isHidden);
			m_RowsGroupInfoCollection.AddRange(firstRow, lastRow, outlineLevel, isHidden);
			rowOutlineWidth = (m_RowsGroupInfoCollection.GetMaxLevel() + 1) * 20;
			if (addToUndo)
			{
				if (m_GridDesktop.EnableUndo)
				{
					RowColumnGroupCommand clean = RowColumnGroupCommand.Create(this, true, true, firstRow, lastRow, isHidden);
					m_GridDesktop.UndoManager.ccur(clean);
				}
			}
			m_GridDesktop.Invalidate();
		}

		/// <example>
		/// This sample ungroup the A2 rows and the A5 rows.
		/// <code>
		/// [C#]
		/// Worksheet sheet1 = this.gridDesktop1.GetWorksheetByName("Sheet1");
		/// sheet1.UngroupRows(1, 1, false);
		/// sheet1.UngroupRows(4, 4, false);
		/// gridDesktop1.Invalidate();
		/// </code>
		/// </example>
		public void UngroupRows(int firstRow, int lastRow, bool addToUndo)
		{
			m_Worksheet.opj().aige(firstRow, lastRow);
			m_RowsGroupInfoCollection.ExcludeRange(firstRow, lastRow);
			// When no group remains the width drops to 0 rather than the 20 that GetMaxLevel would
			// give.
			if (m_RowsGroupInfoCollection.GetRanges().Count > 0)
				rowOutlineWidth = (m_RowsGroupInfoCollection.GetMaxLevel() + 1) * 20;
			else
				rowOutlineWidth = 0;
			if (addToUndo && m_GridDesktop.EnableUndo)
			{
				RowColumnGroupCommand clean = RowColumnGroupCommand.Create(this, true, false, firstRow, lastRow, false);
				m_GridDesktop.UndoManager.ccur(clean);
			}
			m_GridDesktop.Invalidate();
		}

		public void UngroupColumns(int firstColumn, int lastColumn, bool addToUndo)
		{
			// Column counterpart of UngroupRows, resetting columnOutlineWidth to 0 once the last
			// column group is gone.
			m_Worksheet.opj().aifz(firstColumn, lastColumn);
			m_ColumnsGroupInfoCollection.ExcludeRange(firstColumn, lastColumn);
			if (m_ColumnsGroupInfoCollection.GetRanges().Count > 0)
				columnOutlineWidth = (m_ColumnsGroupInfoCollection.GetMaxLevel() + 1) * 20;
			else
				columnOutlineWidth = 0;
			if (addToUndo && m_GridDesktop.EnableUndo)
			{
				RowColumnGroupCommand clean = RowColumnGroupCommand.Create(this, false, false, firstColumn, lastColumn, false);
				m_GridDesktop.UndoManager.ccur(clean);
			}
			m_GridDesktop.Invalidate();
		}

		public void GroupColumns(int firstColumn, int lastColumn, bool isHidden, bool addToUndo)
		{
			// Lets the outline list choose the level through InsertWithLevel, while the overload
			// with outlineLevel passes it to AddRange.
			m_Worksheet.opj().aigr(firstColumn, lastColumn, isHidden);
			m_ColumnsGroupInfoCollection.InsertWithLevel(firstColumn, lastColumn, isHidden);
			columnOutlineWidth = (m_ColumnsGroupInfoCollection.GetMaxLevel() + 1) * 20;
			if (addToUndo)
			{
				if (m_GridDesktop.EnableUndo)
				{
					RowColumnGroupCommand clean = RowColumnGroupCommand.Create(this, false, true, firstColumn, lastColumn, isHidden);
					m_GridDesktop.UndoManager.ccur(clean);
				}
			}
			m_GridDesktop.Invalidate();
		}

		public void GroupColumns(int firstColumn, int lastColumn, int outlineLevel, bool isHidden)
		{
			m_Worksheet.opj().aigr(firstColumn, lastColumn, isHidden);
			m_ColumnsGroupInfoCollection.AddRange(firstColumn, lastColumn, outlineLevel, isHidden);
			columnOutlineWidth = (m_ColumnsGroupInfoCollection.GetMaxLevel() + 1) * 20;
			// This overload has no addToUndo parameter and uses the undo manager's ccuo instead.
			if (m_GridDesktop.UndoManager.ccuo)
			{
				if (m_GridDesktop.EnableUndo)
				{
					RowColumnGroupCommand clean = RowColumnGroupCommand.Create(this, false, true, firstColumn, lastColumn, isHidden);
					m_GridDesktop.UndoManager.ccur(clean);
				}
			}
			m_GridDesktop.Invalidate();
		}

		public void GroupRows(int firstRow, int lastRow, bool isHidden, bool addToUndo)
		{
			m_Worksheet.opj().aigy(firstRow, lastRow, isHidden);
			m_RowsGroupInfoCollection.InsertWithLevel(firstRow, lastRow, isHidden);
			rowOutlineWidth = (m_RowsGroupInfoCollection.GetMaxLevel() + 1) * 20;
			if (addToUndo)
			{
				if (m_GridDesktop.EnableUndo)
				{
					RowColumnGroupCommand clean = RowColumnGroupCommand.Create(this, true, true, firstRow, lastRow, isHidden);
					m_GridDesktop.UndoManager.ccur(clean);
				}
			}
			m_GridDesktop.Invalidate();
		}

		public void GroupRows(int firstRow, int lastRow)
		{
			// Groups without hiding and uses the undo manager's ccuo as addToUndo.
			GroupRows(firstRow, lastRow, false, m_GridDesktop.UndoManager.ccuo);
		}

		public void GroupColumns(int firstColumn, int lastColumn)
		{
			GroupColumns(firstColumn, lastColumn, false, m_GridDesktop.UndoManager.ccuo);
		}

		/// <example>
		/// brief: set first visible column
		/// <code>
		/// [C#]
		/// Worksheet sheet   = this.gridDesktop1.GetWorksheetByName("Sheet1");
		/// sheet.SetFirstVisibleColumn( 0);
		/// gridDesktop1.Invalidate();
		/// </code>
		/// </example>
		public void SetFirstVisibleColumn(int col)
		{
			// Clamps to 0..ColumnsCount-1, maps a column inside the frozen area to 0, then skips
			// zero-width columns: column 5 with 5 and 6 hidden gives 7. Only the active sheet
			// passes the result to the desktop's ccqc.
			if (col >= this.ColumnsCount)
				col = ColumnsCount - 1;
			if (col < 0)
				col = 0;

			int fv = 0;
			if (col < this.FrozenCols)
				fv = 0;
			else
				fv = col;

			for (int i = fv; i < this.ColumnsCount; i++)
			{
				if (this.GetColumnWidth(i) > 0)
					break;
				fv++;
			}

			InnerSetFirstVisibleColumn(fv);
			if (m_GridDesktop.GetActiveWorksheet() == this)
			{
				m_GridDesktop.ccqc(m_FirstVisibleCols);
			}
		}

		internal void InnerSetFirstVisibleColumn(int firstvisiblecol)
		{
			// Caps at ColumnsCount - 1 only, then clears the right offset cache so
			// GetRestRightFrozenCols recomputes.
			int v = firstvisiblecol;
			if (v >= this.ColumnsCount)
				v = ColumnsCount - 1;
			m_FirstVisibleCols = v;
			ResetRightFrozenCols();
		}

		/// <example>
		/// brief: get first visible column
		/// <code>
		/// [C#]
		/// Worksheet sheet   = this.gridDesktop1.GetWorksheetByName("Sheet1");
		/// int column = sheet.GetFirstVisibleColumn();
		/// </code>
		/// </example>
		public int GetFirstVisibleColumn()
		{
			// Reading raises the stored value to FrozenCols unless DisplayRightToLeft is on. The
			// result is clamped: with no columns the cap gives -1 and the floor turns it into 0.
			if (m_FirstVisibleCols < FrozenCols && !this.DisplayRightToLeft)
			{
				this.m_FirstVisibleCols = FrozenCols;
			}

			int v = m_FirstVisibleCols;

			if (v >= ColumnsCount)
				v = ColumnsCount - 1;
			if (v < 0)
				v = 0;
			return v;
		}
		internal int GetFirstVisibleColumnIgnoreHidden()
		{
			// Returns the first frozen column of positive width, falling back to
			// GetFirstVisibleColumn when every frozen column is hidden or none are frozen.
			for (int i = 0; i < this.FrozenCols; i++)
			{
				if (this.GetColumnWidth(i) > 0)
				{
					return i;
				}
			}
			return this.GetFirstVisibleColumn();
		}

		/// <example>
		/// brief: set first visible row
		/// <code>
		/// [C#]
		/// Worksheet sheet   = this.gridDesktop1.GetWorksheetByName("Sheet1");
		/// sheet.SetFirstVisibleRow(3);
		/// </code>
		/// </example>
		public void SetFirstVisibleRow(int row)
		{
			// Row counterpart of SetFirstVisibleColumn; ccqd is told only for the active sheet,
			// while the desktop's ccos gets the value on every call.
			if (row >= this.RowsCount)
				row = RowsCount - 1;
			if (row < 0)
				row = 0;

			int fv = 0;
			if (row < this.FrozenRows)
				fv = 0;
			else
				fv = row;

			for (int j = fv; j < this.RowsCount; j++)
			{
				if (this.GetRowHeight(j) > 0)
					break;
				fv++;
			}

			InnerSetFirstVisibleRow(fv);
			if (m_GridDesktop.GetActiveWorksheet() == this)
			{
				m_GridDesktop.ccqd(m_FirstVisibleRows);
			}
			m_GridDesktop.ccos(m_FirstVisibleRows);
		}

		internal void InnerSetFirstVisibleRow(int firstVisibleRow)
		{
			int v = firstVisibleRow;
			// With PageRows above 0 the value is offset by ccqm() and capped at ccql(); after the
			// cap at RowsCount - 1 it is stored, passed to ccos and the bottom offset cache is
			// cleared.
			if (this.GridDesktop.PageRows > 0)
			{
				v += this.GridDesktop.ccqm();
				if (v > this.GridDesktop.ccql())
					v = this.GridDesktop.ccql();
			}
			if (v >= this.RowsCount)
				v = RowsCount - 1;
			this.m_FirstVisibleRows = v;
			m_GridDesktop.ccos(m_FirstVisibleRows);
			ResetBottomFrozenRows();
		}

		internal void ResetRightFrozenCols()
		{
			m_RightFrozenCols = -1;
		}
		internal void ResetBottomFrozenRows()
		{
			this.m_BottomFrozenRows = -1;
		}
		internal int GetRestRightFrozenCols()
		{
			// Sums the widths of columns FrozenCols..firstVisible-1, the part scrolled out of
			// view: with FrozenCols 1 and first visible column 4 it adds columns 3, 2 and 1. The
			// sum stays cached until ResetRightFrozenCols clears it.
			if (m_RightFrozenCols == -1)
			{
				m_RightFrozenCols = 0;
				for (int col = GetFirstVisibleColumn(); col > FrozenCols; col--)
				{
					if (col >= 1)
					{
						m_RightFrozenCols += GetColumnWidth(col - 1);
					}
				}
			}
			return m_RightFrozenCols;
		}
		internal int GetRestBottomFrozenRows()
		{
			// Row counterpart of GetRestRightFrozenCols, summing rows FrozenRows..firstVisible-1
			// and caching the sum until ResetBottomFrozenRows.
			if (m_BottomFrozenRows == -1)
			{
				m_BottomFrozenRows = 0;
				for (int row = GetFirstVisibleRow(); row > FrozenRows; row--)
				{
					if (row >= 1)
					{
						m_BottomFrozenRows += GetRowHeight(row - 1);
					}
				}
			}
			return m_BottomFrozenRows;
		}

		/// <example>
		/// brief: get first visible row
		/// <code>
		/// [C#]
		/// Worksheet sheet   = this.gridDesktop1.GetWorksheetByName("Sheet1");
		/// int row = sheet.GetFirstVisibleRow();
		/// </code>
		/// </example>
		public int GetFirstVisibleRow()
		{
			// Reading raises the stored value to FrozenRows, then clamps it to 0..RowsCount-1.
			if (m_FirstVisibleRows < FrozenRows)
			{
				this.m_FirstVisibleRows = FrozenRows;
			}
			int v = m_FirstVisibleRows;
			if (v >= RowsCount)
				v = RowsCount - 1;
			if (v < 0)
				v = 0;
			return v;
		}
		internal int GetFirstVisibleRowIgnoreHidden()
		{
			// Returns the first frozen row of positive height, falling back to GetFirstVisibleRow.
			for (int i = 0; i < this.FrozenRows; i++)
			{
				if (this.GetRowHeight(i) > 0)
				{
					return i;
				}
			}
			return this.GetFirstVisibleRow();
		}

		internal int GetHeightSum(int a, int b)
		{
			// Sums the heights of rows a..b that are on screen: with 2 frozen rows and first
			// visible row 10, rows 0..12 sum rows 0, 1 and 10..12. A span entirely in the frozen
			// or scrolled area is summed directly, and one lying only in the scrolled-out gap
			// gives 0. Invalid or reversed bounds give 0.
			if (a > b || a < 0 || b < 0 || a >= RowsCount || b >= RowsCount)
				return 0;
			int tempSum = 0;
			int i;
			int temp = GetFirstVisibleRow();
			if (b < m_FrozenRows || a >= temp)
			{
				for (i = a; i <= b; i++)
				{
					tempSum += this.GetRowHeight(i);
				}
				return tempSum;
			}
			if (b < temp && a >= m_FrozenRows)
			{
				return tempSum;
			}
			for (i = a; i < m_FrozenRows; i++)
			{
				tempSum += this.GetRowHeight(i);
			}
			for (int j = temp; j <= b; j++)
			{
				tempSum += this.GetRowHeight(j);
			}
			return tempSum;
		}

		internal int GetFocusedCellLeft()
		{
			// Multiplies before dividing so integer arithmetic keeps precision: 120 pixels at Zoom
			// 150 give 180. GetFocusedCellWidth is the on-screen width of the columns before the
			// focused one.
			return this.GridDesktop.ccpk() * this.Zoom / 100 + GetFocusedCellWidth();
		}

		internal int GetFocusedCellWidth()
		{
			int col = this.GetFocusedCellLocation().Column;
			// Focus at column 0 asks for columns 0..-1, which GetWidthSum rejects, so the result
			// is 0.
			return GetWidthSum(0, col - 1) * this.Zoom / 100;
		}

		internal int GetFocusedCellTop()
		{
			return this.GridDesktop.ccpl() * this.Zoom / 100 + GetFocusedCellHeight();
		}

		internal int GetFocusedCellHeight()
		{
			int row = this.GetFocusedCellLocation().Row;
			// Focus at row 0 gives 0 because GetHeightSum rejects the reversed span 0..-1.
			return GetHeightSum(0, row - 1) * this.Zoom / 100;
		}

		internal int GetWidthSum(int a, int b)
		{
			// Column counterpart of GetHeightSum, using FrozenCols and the first visible column to
			// skip the scrolled-out gap.
			if (a > b || a < 0 || b < 0 || a >= ColumnsCount || b >= ColumnsCount)
				return 0;
			int tempSum = 0;
			int i;
			int temp = GetFirstVisibleColumn();
			if (b < m_FrozenCols || a >= temp)
			{
				for (i = a; i <= b; i++)
				{
					tempSum += this.GetColumnWidth(i);
				}
				return tempSum;
			}
			if (b < temp && a >= m_FrozenCols)
			{
				return tempSum;
			}
			for (i = a; i < m_FrozenCols; i++)
			{
				tempSum += this.GetColumnWidth(i);
			}
			for (int j = temp; j <= b; j++)
			{
				tempSum += this.GetColumnWidth(j);
			}
			return tempSum;
		}

		internal int GetWidthSumOfFrozenColumns()
		{
			int tempSum = 0;
			for (int i = 0; i < m_FrozenCols; i++)
			{
				tempSum += this.GetColumnWidth(i);
			}
			return tempSum;
		}

		internal int GetVisibleFrozenCols()
		{
			// Frozen count minus frozen columns of zero width; two frozen columns with one hidden
			// give 1.
			int a = m_FrozenCols;
			for (int i = 0; i < m_FrozenCols; i++)
			{
				if (this.GetColumnWidth(i) == 0)
				{
					a--;
				}
			}
			return a;
		}

		internal int GetVisibleFrozenRows()
		{
			// Frozen count minus frozen rows of zero height.
			int a = m_FrozenRows;
			for (int i = 0; i < m_FrozenRows; i++)
			{
				if (this.GetRowHeight(i) == 0)
				{
					a--;
				}
			}
			return a;
		}

		internal int GetHeightSumOfFrozenRows()
		{
			int tempSum = 0;
			for (int i = 0; i < m_FrozenRows; i++)
			{
				tempSum += this.GetRowHeight(i);
			}
			return tempSum;
		}

		internal int GetRestCols()
		{
			// Non-frozen columns of non-zero width; 16 columns with 2 frozen and 1 hidden among
			// the rest give 13.
			int tempSum = ColumnsCount - FrozenCols;
			for (int i = FrozenCols; i < ColumnsCount; i++)
			{
				if (this.GetColumnWidth(i) == 0)
				{
					tempSum--;
				}
			}
			return tempSum;
		}

		internal int GetRestRows()
		{
			// Non-frozen rows of non-zero height.
			int tempSum = RowsCount - FrozenRows;
			for (int i = FrozenRows; i < RowsCount; i++)
			{
				if (this.GetRowHeight(i) == 0)
				{
					tempSum--;
				}
			}
			return tempSum;
		}

		internal int SearchLastVisibleRow(int delta)
		{
			// Starts from the frozen rows' height, then adds heights from the last usable row
			// upward until the total exceeds delta; the result is one past that row minus the
			// zero-height rows from FrozenRows up to it, or 0 if delta is never exceeded.
			int width = 0;
			int i;
			int temp;
			for (temp = 0; temp < FrozenRows; temp++)
			{
				width += GetRowHeight(temp);
			}
			int maxRowCount = this.GridDesktop.ccql();
			// The search starts no lower than lastRowIndex even when the desktop's ccql() is
			// larger.
			if (maxRowCount > lastRowIndex)
			{
				maxRowCount = lastRowIndex;
			}
			for (i = maxRowCount; i >= 0; i--)
			{
				width += GetRowHeight(i);
				if (width > delta)
				{
					int m = i + 1;
					for (int j = FrozenRows; j <= m; j++)
					{
						if (GetRowHeight(j) == 0)
						{
							m--;
						}
					}
					return m;
				}
			}
			return 0;
		}

		internal int SearchLastVisibleCol(int delta)
		{
			// Column counterpart of SearchLastVisibleRow, starting from lastColumnIndex without a
			// desktop cap.
			int width = 0;
			int i;
			int temp;
			for (temp = 0; temp < FrozenCols; temp++)
			{
				width += GetColumnWidth(temp);
			}
			for (i = lastColumnIndex; i >= 0; i--)
			{
				width += GetColumnWidth(i);
				if (width > delta)
				{
					int m = i + 1;
					for (int j = FrozenCols; j <= m; j++)
					{
						if (GetColumnWidth(j) == 0)
						{
							m--;
						}
					}
					return m;
				}
			}
			return 0;
		}

		internal OutlineRangeList GetRowOutline()
		{
			return m_RowsGroupInfoCollection;
		}
		internal OutlineRangeList GetColumnOutline()
		{
			return m_ColumnsGroupInfoCollection;
		}

		/// <example>
		/// brief: add a column to the right of current last column
		/// <code>
		/// [C#]
		/// Worksheet sheet   = this.gridDesktop1.GetWorksheetByName("Sheet1");
		/// sheet.AddColumn();
		/// </code>
		/// </example>
		public void AddColumn()
		{
			// Grows the count only; no cells are shifted and no undo is recorded.
			this.ColumnsCount += 1;
			this.GridDesktop.ccpo();
			this.GridDesktop.Invalidate();
		}

		/// <example>
		/// brief: insert a column
		/// <code>
		/// [C#]
		/// Worksheet sheet   = this.gridDesktop1.GetWorksheetByName("Sheet1");
		/// sheet.InsertColumn(0);
		/// </code>
		/// </example>
		public void InsertColumn(int index)
		{
			InsertColumn(index, m_GridDesktop.UndoManager.ccuo);
		}

		internal void InsertColumn(int index, bool addToUndo)
		{
			// The index has to be an existing column, so appending after the last one goes through
			// AddColumn. The count grows before the cells shift, outline ranges from index move
			// right, and a column inserted inside the frozen area grows FrozenCols.
			if (index < 0 || index >= ColumnsCount)
				return;
			this.ColumnsCount += 1;
			this.Cells.InsertColumn(index);
			if (addToUndo)
				if (m_GridDesktop.EnableUndo)
				{
					InsertColumnUndoAction clean = InsertColumnUndoAction.assr(this, index);
					m_GridDesktop.UndoManager.ccur(clean);
				}
			m_ColumnsGroupInfoCollection.ShiftRangesRight(index);
			if (index < m_FrozenCols)
				m_FrozenCols++;

			this.GridDesktop.ccpo();
			this.GridDesktop.Invalidate();
			this.GridDesktop.ccoz(index);
		}

		/// <example>
		/// brief: add a row to the bottom of current last row
		/// <code>
		/// [C#]
		/// Worksheet sheet   = this.gridDesktop1.GetWorksheetByName("Sheet1");
		/// sheet.AddRow();
		/// </code>
		/// </example>
		public void AddRow()
		{
			// While bound, a row is also added to the view and committed at once; the focus then
			// moves to the first cell of the new last row.
			this.RowsCount += 1;
			if (IsDataBound())
			{
				m_DataView.AddNew().EndEdit();
			}
			this.GridDesktop.ccpo();
			m_GridDesktop.ccpp(RowsCount - 1);
			SetFocusedCell(RowsCount - 1, 0);
			this.GridDesktop.Invalidate();
		}

		/// <example>
		/// brief: insert a row
		/// <code>
		/// [C#]
		/// Worksheet sheet   = this.gridDesktop1.GetWorksheetByName("Sheet1");
		/// sheet.InsertRow(0);
		/// </code>
		/// </example>
		public void InsertRow(int index)
		{
			InsertRow(index, m_GridDesktop.UndoManager.ccuo);
		}

		internal void InsertRow(int index, bool addToUndo)
		{
			// Row counterpart of InsertColumn: only existing indices are accepted, row groups
			// shift right from index and FrozenRows grows when the insertion lies inside the
			// frozen area.
			if (index < 0 || index >= this.RowsCount)
				return;
			this.RowsCount += 1;
			this.Cells.InsertRow(index);
			if (addToUndo)
				if (m_GridDesktop.EnableUndo)
				{
					WorksheetHandler clean = WorksheetHandler.Create(this, index);
					m_GridDesktop.UndoManager.ccur(clean);
				}
			m_RowsGroupInfoCollection.ShiftRangesRight(index);
			if (index < m_FrozenRows)
				m_FrozenRows++;
			this.GridDesktop.ccpo();
			this.GridDesktop.Invalidate();
			this.GridDesktop.ccoy(index);
		}

		public void RemoveColumn(int index)
		{
			RemoveColumn(index, m_GridDesktop.UndoManager.ccuo);
		}

		internal void RemoveColumn(int index, bool addToUndo)
		{
			// Out-of-range indices are ignored; the count shrinks before the cells are deleted,
			// and a removal inside the frozen area shrinks FrozenCols.
			if (index >= this.ColumnsCount || index < 0)
				return;
			this.ColumnsCount -= 1;
			this.Cells.DeleteColumn(index);
			ColumnFormatter undoRemoveColumn = null;
			if (addToUndo)
				if (m_GridDesktop.EnableUndo)
				{
					GridColumn column = this.Cells.GetColumn(index);
					undoRemoveColumn = ColumnFormatter.Create(this, index, column);
					m_GridDesktop.UndoManager.ccur(undoRemoveColumn);
				}
			if (index < m_FrozenCols)
				m_FrozenCols--;
			this.GridDesktop.ccpo();
			this.GridDesktop.Invalidate();
			this.GridDesktop.ccpb(index);
		}

		/// <example>
		/// brief: remove a row
		/// <code>
		/// [C#]
		/// Worksheet sheet   = this.gridDesktop1.GetWorksheetByName("Sheet1");
		/// sheet.RemoveRow(0);
		/// </code>
		/// </example>
		public void RemoveRow(int index)
		{
			RemoveRow(index, m_GridDesktop.UndoManager.ccuo);
		}

		internal void RemoveRow(int index, bool addToUndo)
		{
			// Out-of-range indices are ignored. While bound, the view row at the same index is
			// deleted too, so sheet rows and view rows have to correspond one to one.
			if (index >= RowsCount || index < 0)
				return;
			this.Cells.DeleteRow(index);
			this.RowsCount -= 1;
			RemoveRowUndoAction undoRemoveRow = null;
			if (addToUndo)
			{
				if (m_GridDesktop.EnableUndo)
				{
					GridRow row = this.Cells.GetRow(index);
					undoRemoveRow = RemoveRowUndoAction.Create(this, index, row);
					m_GridDesktop.UndoManager.ccur(undoRemoveRow);
				}
			}
			if (index < m_FrozenRows)
				m_FrozenRows--;
			if (IsDataBound())
			{
				m_DataView.Delete(index);
			}
			this.GridDesktop.ccpo();
			this.GridDesktop.Invalidate();
			this.GridDesktop.ccpa(index);
		}

		internal Color GetGridColor()
		{
			return this.m_GridColor;
		}

		internal void ApplyDefaultSize()
		{
			// When the model reports no extent the defaults of 16 columns and 256 rows apply;
			// otherwise the counts come from the extent's Height and Width.
			CellRange4 arg = this.m_Worksheet.opj().aihs();
			if (arg == null)
			{
				ColumnsCount = DEFAULT_COLUMNSCOUNT;
				RowsCount = DEFAULT_ROWSCOUNT;
				return;
			}
			ColumnsCount = arg.Height();
			RowsCount = arg.Width();
		}

		internal void SyncFreezePanes()
		{
			int row = 0, col = 0, freezedRows = 0, freezedColumns = 0;
			// Copies the row and column outputs into FrozenRows and FrozenCols through their
			// setters, so the values are clamped and an undo entry may be recorded.
			this.GetFreezedPanes(out row, out col, out freezedRows, out freezedColumns);
			this.FrozenRows = row;
			this.FrozenCols = col;
		}

		internal bool IsFocusedAt(int a, int b)
		{
			CellLocation cl = this.GetFocusedCellLocation();
			if (cl != null && (cl.Row == a && cl.Column == b))
				return true;
			return false;
		}
		internal Worksheet3 GetSheetModel()
		{
			return m_Worksheet;
		}
		internal GridRow GetRowObject(int row)
		{
			// Builds a new wrapper on every call over the model's row; no wrapper is cached.
			return new GridRow(this, m_Worksheet.opj().aify()[row]);
		}

		internal GridColumn GetColumnObject(int col)
		{
			return new GridColumn(this, m_Worksheet.opj().aihl()[col]);
		}

		public static string CellIndexToR1C1(int row, int column)
		{
			// Shifts both zero-based indices to one-based: row 0 and column 4 put 1 and 5 after
			// the two pool prefixes.
			return StringPool.Lookup(-187768858) + (row + 1).ToString() + StringPool.Lookup(-187799934) + (column + 1).ToString();
		}

		internal bool ReplaceInCell(CellLocation start, string findText, string replaceText, bool matchCase, bool wrapPattern, bool matchOption, bool useRegex, bool byRows, ref GridCell cell)
		{
			int row, col;
			row = start.Row;
			col = start.Column;
			// Search options take matchCase, useRegex, the inverse of matchOption, and row or
			// column order; the model search starts from the start cell.
			ixp options = new ixp();
			options.buly(matchCase);
			options.bume(useRegex);
			options.cdom = !matchOption;
			if (byRows)
				options.bulx(inm.ByRows);
			else
				options.bulx(inm.ByColumns);
			CellEditor startCell = m_Worksheet.opj()[row, col];
			CellEditor found = m_Worksheet.opj().aifk((object)findText, startCell, options);
			if (found != null)
			{
				// A null replaceText turns the call into a pure find that only reports the cell
				// found.
				if (replaceText != null)
				{
					string text = GetReplaceString(replaceText, matchCase, useRegex, wrapPattern, findText, found.GetDisplayText());
					// The new text is written through the desktop's ccos; when that returns false
					// nothing is reported as found and cell is set to null.
					if (!m_GridDesktop.ccos(text, found.GetRow(), found.GetColumn(), false))
					{
						cell = null;
						return false;
					}
				}
				cell = new GridCell(this, found);
				return true;
			}

			cell = null;
			return false;
		}

		/// <summary>
		/// Get the cell string value after replacing.
		/// </summary>
		/// <param name="data">Replacing string.</param>
		/// <param name="matchCase">True if case-sensitive.</param>
		/// <param name="useRegex">True means the old value will be used as a regex expression, false only a literal.</param>
		/// <param name="wrapPattern">True to wrap the searched text into a larger pattern.</param>
		/// <param name="oldValue">Searched string.</param>
		/// <param name="value">Current cell string value.</param>
		/// <returns>Cell string value.</returns>
		private static string GetReplaceString(string data, bool matchCase, bool useRegex, bool wrapPattern, string oldValue, string value)
		{
			// With wrapPattern the search text is placed between two pool strings. The regex path
			// uses Multiline and Compiled, adds IgnoreCase when matchCase is false, and returns
			// null for an invalid pattern. The literal path uses string.Replace, which compares
			// ordinally whatever matchCase says and throws ArgumentException on an empty search
			// string.
			string replaceText = oldValue;
			if (wrapPattern)
				replaceText = StringPool.Lookup(-187768850) + replaceText + StringPool.Lookup(-187768835);
			string dataText;
			RegexOptions re;
			if (useRegex)
			{
				re = RegexOptions.Multiline | RegexOptions.Compiled;
				if (!matchCase)
					re |= RegexOptions.IgnoreCase;
				try
				{
					Regex regex = new Regex(replaceText, re);
					dataText = regex.Replace(value, data);
				}
				catch
				{
					dataText = null;
				}
			}
			else
				return value.Replace(replaceText, data);
			return dataText;
		}

		internal bool ReplaceAtCell(CellLocation start, string findText, bool matchCase, bool wrapPattern, bool matchOption, bool useRegex, bool byRows, ref GridCell cell)
		{
			// Find-only form of ReplaceInCell: it passes a null replacement.
			return this.ReplaceInCell(start, findText, null, matchCase, wrapPattern, matchOption, useRegex, byRows, ref cell);
		}

		internal bool ReplaceInGridCell(GridCell cell, string oldvalue, string data, bool matchCase, bool wrapPattern, bool matchOption, bool useRegex, bool byRows, ref GridCell outCell)
		{
			string s = cell.StringValue;
			string replaceString = GetReplaceString(data, matchCase, useRegex, wrapPattern, oldvalue, s);
			// True only when a replacement string exists, differs from the current text and the
			// desktop accepts writing it.
			return replaceString != null && !replaceString.Equals(s) && m_GridDesktop.ccos(replaceString, cell.Row, cell.Column, false);
		}

		internal bool ReplaceInCellLocation(CellLocation start, string findText, string replaceText, bool matchCase, bool wrapPattern, bool matchOption, bool useRegex, bool byRows, ref GridCell cell)
		{
			return this.ReplaceInCell(start, findText, replaceText, matchCase, wrapPattern, matchOption, useRegex, byRows, ref cell);
		}

		internal int ReplaceAll(string value, string data, bool matchCase, bool wrapPattern, bool useRegex, bool byRows, ArrayList arr)
		{
			// Starts at (0, 0) and restarts each search from the last cell found; the count
			// returned is the number of searches after the first one that ran before a search
			// reported nothing.
			GridCell lastCell = null;
			int i = 0;
			CellLocation a = new CellLocation(0, 0);
			bool searched = this.ReplaceInCellLocation(a, value, data, matchCase, wrapPattern, false, useRegex, byRows, ref lastCell);

			while (searched)
			{
				a.Row = lastCell.Row;
				a.Column = lastCell.Column;
				searched = this.ReplaceInCellLocation(a, value, data, matchCase, wrapPattern, false, useRegex, byRows, ref lastCell);
				i++;
			}
			return i;
		}

		internal void RemoveControl(int row, int col)
		{
			// Removes the cell control at the position through the Controls collection, creating
			// the collection first if needed.
			Controls.Remove(row, col);
		}

		internal bool IsCellProtected(Row rowData, int row, int col)
		{
			// A read-only cell is always protected. On a protected sheet, cells inside one of the
			// model's range records are exempt, and any other cell is protected when its style has
			// CellLocked set. An unprotected sheet protects nothing beyond read-only cells.
			if (this.GetIsReadonly(row, col))
				return true;
			if (this.IsProtected())
			{
				if (IsInsideProtectedRange(row, col))
					return false;
				if (this.GetCellStyle(rowData, row, col).CellLocked)
					return true;
				return false;
			}
			return false;
		}

		internal bool IsInsideProtectedRange(int row, int col)
		{
			// Scans every range record from the model's ors() and stops at the first whose range
			// contains the cell.
			foreach (object item in m_Worksheet.ors())
			{
				CellRange6 range = ((RangeListRecord)item).afzn();
				if (range.bhmd(row, col))
				{
					return true;
				}
			}
			return false;
		}

		internal bool IsCellWriteProtected(int row, int col)
		{
			// Fetches the row data with all three options true, then applies IsCellProtected.
			Row rowData = m_Worksheet.opj().aify().GetCellWithOptions(row, true, true, true);
			return IsCellProtected(rowData, row, col);
		}

		internal bool IsRangeLocked(int row, int startColumn, int endColumn)
		{
			// Fetches the row once for the whole inclusive column span and stops at the first
			// protected cell.
			Row rowData = m_Worksheet.opj().aify().GetCellWithOptions(row, true, true, true);
			for (int col = startColumn; col <= endColumn; col++)
			{
				if (IsCellProtected(rowData, row, col))
				{
					return true;
				}
			}
			return false;
		}

		public CellRange CreateRange(string startCellName, string endCellName)
		{
			// The new range is bound to this sheet before it is returned.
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

		public void SetProtected(CellRange range, bool isProtected)
		{
			// Applies the flag to every cell of the inclusive range; a null range does nothing.
			if (range != null)
			{
				for (int row = range.StartRow; row <= range.EndRow; row++)
				{
					for (int col = range.StartColumn; col <= range.EndColumn; col++)
					{
						this.Cells[row, col].Protected = isProtected;
					}
				}
			}
		}

		public DataTable ExportDataTable(int startRow, int startColumn, int rows, int columns, bool isVertical)
		{
			// isVertical is passed through the options' ShowBorders call before the model exports.
			RenderOptions options = new RenderOptions();
			options.ShowBorders(isVertical);
			return m_Worksheet.opj().aifk(startRow, startColumn, rows, columns, options);
		}

		public DataTable ExportDataTable(int startRow, int startColumn, int rows, int columns, bool exportColumnName, bool isVertical)
		{
			RenderOptions options = new RenderOptions();
			options.ShowBorders(isVertical);
			// exportColumnName is passed through AllowSorting in addition to isVertical.
			options.AllowSorting(exportColumnName);
			return m_Worksheet.opj().aifk(startRow, startColumn, rows, columns, options);
		}

		public DataTable ExportDataTable(int firstRow, int firstColumn, int totalRows, int totalColumns, GridExportTableOptions options)
		{
			DataTable dt = m_Worksheet.opj().aifk(firstRow, firstColumn, totalRows, totalColumns, options.GetOptions());
			return dt;
		}

		public int ImportDataTable(DataTable dataTable, bool isFieldNameShown, int firstRow, int firstColumn)
		{
			// isFieldNameShown is passed through Modified on the parse state; the count the model
			// returns is returned unchanged.
			ParseState2 arg = new ParseState2();
			arg.Modified(isFieldNameShown);
			return m_Worksheet.opj().aifk(dataTable, firstRow, firstColumn, arg);
		}

		public int ImportData(DataTable table, int firstRow, int firstColumn, GridImportTableOptions options)
		{
			int count = m_Worksheet.opj().aifk(table, firstRow, firstColumn, options.ccda());
			return count;
		}

		internal void InsertRowMapsAt(int col)
		{
			InsertRowMaps(col, 1);
		}

		internal void InsertRowMaps(int index, int offset)
		{
			// Applies the same key shift by offset from index to the four column-keyed lists, so
			// captions, metadata, the keyed store and remembered filter exclusions move together.
			GridColumnCollection.ShiftKeysUp(index, offset, m_ColumnCaptions);
			GridColumnCollection.ShiftKeysUp(index, offset, GetColumnMetadata());
			GridColumnCollection.ShiftKeysUp(index, offset, columnKeyedStore);
			GridColumnCollection.ShiftKeysUp(index, offset, filterSelections);
		}

		internal void RemoveRowMaps(int index, int offset)
		{
			// Reverse of InsertRowMaps, shifting the same four lists down.
			GridColumnCollection.ShiftKeysDown(index, offset, m_ColumnCaptions);
			GridColumnCollection.ShiftKeysDown(index, offset, GetColumnMetadata());
			GridColumnCollection.ShiftKeysDown(index, offset, columnKeyedStore);
			GridColumnCollection.ShiftKeysDown(index, offset, filterSelections);
		}

		public void SetStyle(CellRange range, Style style)
		{
			// Applies the style to every cell of the inclusive range; a null range does nothing.
			if (range != null)
			{
				for (int r = range.StartRow; r <= range.EndRow; r++)
				{
					for (int c = range.StartColumn; c <= range.EndColumn; c++)
					{
						this.Cells[r, c].ApplyStyle(style);
					}
				}
			}
		}

		public void SetStyle(GridCellArea area, Style style)
		{
			if (area != null)
			{
				for (int r = area.StartRow; r <= area.EndRow; r++)
				{
					for (int c = area.StartColumn; c <= area.EndColumn; c++)
					{
						this.Cells[r, c].ApplyStyle(style);
					}
				}
			}
		}

		public void SetFont(CellRange range, Font font)
		{
			if (range != null)
			{
				for (int r = range.StartRow; r <= range.EndRow; r++)
				{
					for (int c = range.StartColumn; c <= range.EndColumn; c++)
					{
						// Only the font is replaced; each cell keeps the other parts of its
						// current GridFont, such as its color.
						GridFont gf = this.Cells[r, c].GetGridFont();
						gf.font = font;
						this.Cells[r, c].ApplyFont(gf);
					}
				}
			}
		}

		public void SetFontColor(CellRange range, Color color)
		{
			if (range != null)
			{
				for (int r = range.StartRow; r <= range.EndRow; r++)
				{
					for (int c = range.StartColumn; c <= range.EndColumn; c++)
					{
						// Only the color is replaced; each cell keeps its current font.
						GridFont gf = this.Cells[r, c].GetGridFont();
						gf.color = color;
						this.Cells[r, c].ApplyFont(gf);
					}
				}
			}
		}
		internal void RefreshShapes()
		{
			// Calls ccss on every shape, creating the shape wrapper first if needed.
			GridShapeCollection shapes = this.Shapes;
			for (int i = 0; i < shapes.Count; i++)
			{
				shapes[i].ccss();
			}
		}

		internal void RefreshPivotTables()
		{
			// Calls amod on every pivot table of the model in index order.
			int c = m_Worksheet.opl().Count;
			for (int i = 0; i < c; i++)
			{
				m_Worksheet.opl()[i].amod();
			}
		}

		internal void UpdatePivotCellLinks(int row, int col)
		{
			CellRange6 range;
			int index;
			SheetGraphic table;
			// For each pivot table, up to three dropdowns may be built for the cell: a row field
			// cell one row above ValueBounds, a page field cell one column right of the offset
			// bounds' start whose rows end one above the table bounds, and a column field cell on
			// the HeaderBounds start row. Each needs the field index to be below the field count.
			int count = m_Worksheet.opl().Count;
			if (count == 0)
			{
				return;
			}
			for (int t = 0; t < count; t++)
			{
				table = m_Worksheet.opl()[t];
				range = table.ValueBounds();
				index = col - range.bhly;
				if (row == range.bhlw - 1)
				{
					if (col >= range.bhly && col <= range.bhlz && index < table.RowFields().cbmm())
					{
						PivotItemCollection items = table.RowFields()[index].brux();
						this.BuildPivotFieldDropDown(row, col, items, 0, t, index);
					}
				}
				range = table.GetOffsetBounds();
				range.bhlx = table.GetBounds().bhlw - 1;
				index = row - range.bhlw;
				if (col == range.bhly + 1 && row >= range.bhlw && row <= range.bhlx && index < table.PageFields().cbmm())
				{
					PivotItemCollection items = table.PageFields()[index].brux();
					this.BuildPivotFieldDropDown(row, col, items, 1, t, index);
				}
				range = table.HeaderBounds();
				index = col - range.bhly;
				if (row == range.bhlw && col >= range.bhly && col <= range.bhlz && index < table.ColumnFields().cbmm())
				{
					PivotItemCollection items = table.ColumnFields()[index].brux();
					this.BuildPivotFieldDropDown(row, col, items, 2, t, index);
				}
			}
		}

		internal List<FilterItem> GetFilterListItems(int col, string searchText)
		{
			// Returns at most 9000 items: all items when searchText is empty, otherwise those that
			// state.cczd accepts.
			FilterSearchState state = new FilterSearchState();
			state.searchText = searchText;
			if (state.searchText.Length == 0)
			{
				return m_FilterItems.Take(9000).ToList();
			}
			return m_FilterItems.Where(new Func<FilterItem, bool>(state.cczd)).Take(9000).ToList();
		}

		internal void BuildFilterDropDown(int row, int col)
		{
			// Acts only when the autofilter is on, row is its header row and col lies in its
			// column span.
			if (RowFilter != null && RowFilter.EnableAutoFilter && RowFilter.HeaderRow == row && col >= RowFilter.StartCol && col <= RowFilter.EndCol)
			{
				this.SetAutoRefresh(true);
				CellControl control;
				SortedList excluded;
				ArrayList values;
				int i;
				object[] info = RowFilter.ccsk(col);
				bool hasBlank;
				List<FilterItem> items;
				CodeEmitter2 filterColumn = RowFilter.ccsj(col);
				m_GridDesktop.ccos(filterColumn, (int)info[2], (int)info[3]);
				// The value map from RowFilter.ccsk(col) is kept in m_ValidValues so
				// ApplyCheckedFilterItems can find indices later.
				m_ValidValues = (IDictionary)info[0];
				values = new ArrayList(m_ValidValues.Keys);
				hasBlank = false;
				// The empty-string value is taken out of the list and represented later by the
				// blank-entry label.
				if (values.Contains(string.Empty))
				{
					values.Remove(string.Empty);
					hasBlank = true;
				}
				excluded = null;
				if (filterSelections.ContainsKey(col))
				{
					excluded = (SortedList)filterSelections[col];
				}
				else
				{
					excluded = new SortedList();
				}
				m_FilterItems.Clear();
				// Every current value becomes a checked item.
				for (i = 0; i < values.Count; i++)
				{
					string text = values[i].ToString();
					m_FilterItems.Add(new FilterItem(true, text));
				}
				if (excluded != null)
				{
					// Each remembered exclusion is put back into m_ValidValues with its index and
					// listed unchecked; the blank-entry label is added checked only when blanks
					// exist and are not excluded.
					foreach (string key in excluded.Keys)
					{
						int valueIndex = (int)excluded[key];
						m_ValidValues[key] = valueIndex;
						m_FilterItems.Add(new FilterItem(false, key));
					}
					if (hasBlank && !excluded.ContainsKey(StringPool.Lookup(-187775348)))
					{
						m_FilterItems.Add(new FilterItem(true, StringPool.Lookup(-187775348)));
					}
				}
				else if (hasBlank)
				{
					m_FilterItems.Add(new FilterItem(true, StringPool.Lookup(-187775348)));
				}
				// Items are sorted by text and capped at 9000 before filling the combo box, which
				// is reused when one exists at the cell and added otherwise.
				m_FilterItems.Sort(new FilterItemComparer());
				items = m_FilterItems.Take(9000).ToList();
				control = Controls[row, col];
				if (control == null)
				{
					control = Controls.AddComboBox(row, col, items);
				}
				else if (control is ComboBox)
				{
					((ComboBox)control).Items.Clear();
					((ComboBox)control).Items.AddRange(items);
				}
				((ComboBox)control).SetDirty(true);
				((ComboBox)control).ccap = new FilterItemTag(col);
			}
		}

		private void BuildPivotFieldDropDown(int row, int col, PivotItemCollection items, int kind, int tableIndex, int fieldIndex)
		{
			CellControl control;
			ArrayList list = new ArrayList();
			string name;
			// Items with an empty name get a placeholder label; an item is checked when its qhb()
			// is false.
			for (int i = 0; i < items.GetCount(); i++)
			{
				name = items[i].qhn();
				if (string.IsNullOrEmpty(name))
				{
					name = StringPool.Lookup(-187768896);
				}
				list.Add(new FilterItem(!items[i].qhb(), name));
			}
			control = Controls[row, col];
			if (control == null)
			{
				control = Controls.AddComboBox(row, col, list);
			}
			else if (control is ComboBox)
			{
				((ComboBox)control).Items.Clear();
				((ComboBox)control).Items.AddRange(list);
			}
			((ComboBox)control).SetDirty(true);
			// The tag holds kind, table index and field index so ApplyCheckedItemsToRange can find
			// the same field again.
			int[] tag = new int[] { kind, tableIndex, fieldIndex };
			((ComboBox)control).ccap = new FilterItemTag(tag);
		}

		internal void ApplyCheckedItemsToRange(int[] tag, System.Windows.Forms.CheckedListBox box)
		{
			SheetGraphic table;
			CacheItemStore fields;
			// Kind 0 selects row fields, 1 page fields, and any other value column fields. Items
			// are matched to the list box by position, so the box order has to match the item
			// order; ampm runs on the table afterwards.
			int kind = tag[0];
			int tableIndex = tag[1];
			int fieldIndex = tag[2];
			table = m_Worksheet.opl()[tableIndex];
			if (kind == 0)
			{
				fields = table.RowFields();
			}
			else if (kind == 1)
			{
				fields = table.PageFields();
			}
			else
			{
				fields = table.ColumnFields();
			}
			PivotItemCollection items = fields[fieldIndex].brux();
			for (int i = 0; i < box.Items.Count; i++)
			{
				items[i].qhb(!box.GetItemChecked(i));
			}
			table.ampm();
		}

		internal void ClearFilterColumn(int col)
		{
			// Clears the column's filter, notifies the desktop through ccqj and refreshes before
			// forgetting that column's exclusions.
			RowFilter.ccsi(col);
			m_GridDesktop.ccqj();
			RefreshFilter();
			// Clearing one column forgets the remembered exclusions of that column only.
			filterSelections.Remove(col);
		}

		internal bool IsFilterColumnActive(int col)
		{
			return RowFilter.ccsl(col);
		}

		internal void CustomNumberFilter(int col, int kind, double value1, double value2)
		{
			// Kinds 1 to 6 map to Equal, NotEqual, LessThan, LessOrEqual, GreaterThan and
			// GreaterOrEqual, and lower kinds use None. Kind 7 keeps values from value1 to value2
			// inclusive, joined with true; kind 8 keeps values below value1 or above value2,
			// joined with false. Higher kinds only refresh.
			GridFilterOperatorType op = GridFilterOperatorType.None;
			if (kind < 7)
			{
				if (kind == 1)
				{
					op = GridFilterOperatorType.Equal;
				}
				else if (kind == 2)
				{
					op = GridFilterOperatorType.NotEqual;
				}
				else if (kind == 3)
				{
					op = GridFilterOperatorType.LessThan;
				}
				else if (kind == 4)
				{
					op = GridFilterOperatorType.LessOrEqual;
				}
				else if (kind == 5)
				{
					op = GridFilterOperatorType.GreaterThan;
				}
				else if (kind == 6)
				{
					op = GridFilterOperatorType.GreaterOrEqual;
				}
				RowFilter.CustomRows(col, op, value1);
			}
			else if (kind == 7)
			{
				RowFilter.CustomRows(col, GridFilterOperatorType.GreaterOrEqual, value1, true, GridFilterOperatorType.LessOrEqual, value2);
			}
			else if (kind == 8)
			{
				RowFilter.CustomRows(col, GridFilterOperatorType.LessThan, value1, false, GridFilterOperatorType.GreaterThan, value2);
			}
			RefreshFilter();
		}

		internal void Top10Filter(int col, int topKind, int itemKind, decimal count)
		{
			// topKind 0 and itemKind 1 become the two true flags; the decimal count is truncated
			// to an int.
			RowFilter.FilterTop10(col, topKind == 0, itemKind == 1, (int)count);
			RefreshFilter();
		}

		internal void CustomIntFilter(int col, int kind, int value1, int value2)
		{
			// Kinds 1 to 3 map to Equal, LessThan and GreaterThan and other kinds to None; kind 4
			// keeps values from value1 to value2 inclusive.
			GridFilterOperatorType op = GridFilterOperatorType.None;
			if (kind != 4)
			{
				if (kind == 1)
				{
					op = GridFilterOperatorType.Equal;
				}
				else if (kind == 2)
				{
					op = GridFilterOperatorType.LessThan;
				}
				else if (kind == 3)
				{
					op = GridFilterOperatorType.GreaterThan;
				}
				RowFilter.CustomRows(col, op, value1);
			}
			else if (kind == 4)
			{
				RowFilter.CustomRows(col, GridFilterOperatorType.GreaterOrEqual, value1, true, GridFilterOperatorType.LessOrEqual, value2);
			}
			RefreshFilter();
		}

		internal void TextFilter(int col, int kind, string text)
		{
			// Kinds 1 to 6 map to Equal, NotEqual, BeginsWith, EndsWith, Contains and NotContains;
			// any other kind passes None.
			GridFilterOperatorType op = GridFilterOperatorType.None;
			if (kind == 1)
			{
				op = GridFilterOperatorType.Equal;
			}
			else if (kind == 2)
			{
				op = GridFilterOperatorType.NotEqual;
			}
			else if (kind == 3)
			{
				op = GridFilterOperatorType.BeginsWith;
			}
			else if (kind == 4)
			{
				op = GridFilterOperatorType.EndsWith;
			}
			else if (kind == 5)
			{
				op = GridFilterOperatorType.Contains;
			}
			else if (kind == 6)
			{
				op = GridFilterOperatorType.NotContains;
			}
			RowFilter.CustomRows(col, op, text);
			RefreshFilter();
		}

		internal void ApplyCheckedFilterItems(int col, System.Windows.Forms.CheckedListBox box)
		{
			// Precondition: BuildFilterDropDown must have run for this column, because unchecked
			// texts look up their index in m_ValidValues. The exclusion list for the column is
			// created and stored when it is missing.
			SortedList excluded;
			string text;
			FilterValues values;
			CodeEmitter2 filterColumn;
			bool allChecked = true;
			excluded = null;
			if (filterSelections.ContainsKey(col))
			{
				excluded = (SortedList)filterSelections[col];
			}
			else
			{
				excluded = new SortedList();
				filterSelections[col] = excluded;
			}
			int fieldIndex = col - m_Worksheet.oqn().bnke().bhly;
			filterColumn = m_Worksheet.oqn().bnjz()[fieldIndex];
			// The field is switched to multiple filters and a new value list is built from the
			// box.
			filterColumn.arkc(ElementKind7.MultipleFilters);
			values = new FilterValues(filterColumn);
			for (int i = 0; i < box.Items.Count; i++)
			{
				text = (string)box.Items[i];
				// A checked item adds its value, or includes blanks for the blank-entry label, and
				// leaves the exclusions; an unchecked item is recorded as excluded with its index,
				// or -1 for the blank entry.
				if (box.GetItemChecked(i))
				{
					if (!text.Equals(StringPool.Lookup(-187775348)))
					{
						values.AddValue(text);
					}
					else
					{
						values.SetIncludeBlanks(true);
					}
					excluded.Remove(text);
				}
				else
				{
					allChecked = false;
					if (text.Equals(StringPool.Lookup(-187775348)))
					{
						values.SetIncludeBlanks(false);
						excluded[StringPool.Lookup(-187775348)] = -1;
					}
					else
					{
						int valueIndex = (int)m_ValidValues[text];
						excluded[text] = valueIndex;
					}
				}
			}
			// The value list is stored when any item is unchecked or auto-refresh is off; with
			// every item checked and auto-refresh on the column filter is cleared instead.
			if (!allChecked || !m_AutoRefresh)
			{
				filterColumn.cdhy = values;
			}
			else
			{
				RowFilter.ccsi(col);
			}
			RefreshFilter();
			// Remembered exclusions are dropped after applying only when the column has none.
			if (allChecked)
				filterSelections.Remove(col);
		}

		internal void SetAutoRefresh(bool value)
		{
			m_AutoRefresh = value;
		}

		public ICustomRowCaption CustomRowCaption
		{
			get { return m_RowCaption; }
			set { m_RowCaption = value; }
		}

		public ICustomColumnCaption CustomColumnCaption
		{
			get { return m_ColumnCaption; }
			set { m_ColumnCaption = value; }
		}

		/// <summary>
		/// One dropdown entry: its text and whether it starts checked.
		/// </summary>
		internal sealed class FilterItem
		{
			internal bool isChecked;
			internal string text;
			internal FilterItem(bool isChecked, string text)
			{
				this.isChecked = isChecked;
				this.text = text;
			}
		}

		/// <summary>
		/// Tag on a dropdown combo box: a single column index for a filter dropdown, or the kind,
		/// table and field triple for a pivot field dropdown, with isRange telling which one is
		/// set.
		/// </summary>
		internal sealed class FilterItemTag
		{
			internal bool isRange;
			internal int index;
			internal int[] indexes;
			internal FilterItemTag(int index)
			{
				isRange = false;
				this.index = index;
			}
			internal FilterItemTag(int[] indexes)
			{
				isRange = true;
				this.indexes = indexes;
			}
		}

		internal sealed class FilterItemComparer : IComparer<FilterItem>
		{
			/// <summary>
			/// Orders by string.CompareTo, which compares culture-sensitively; an item with null
			/// text makes it throw.
			/// </summary>
			public int Compare(FilterItem a, FilterItem b)
			{
				return a.text.CompareTo(b.text);
			}
		}

		private sealed partial class FilterSearchState
		{
			/// <summary>
			/// Search text read by GetFilterListItems; an empty string returns the items without
			/// filtering.
			/// </summary>
			public string searchText;
		}
	}
}

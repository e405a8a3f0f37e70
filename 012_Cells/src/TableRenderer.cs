/*
 * Lays out and fills a pivot table on a cell grid from a list of source records. The constructor
 * caches the table's book, grid, styles and options and runs Initialize, which derives field
 * counts, page-field placement, the compact flag, calculated-item positions and the number of row
 * header columns. Render, RenderWithCells and RefreshLayout call RenderLayout once their early
 * checks pass; it filters source records, builds one LayoutData tree per axis and flattens each
 * tree into the row and column ItemTuple lists, which are also stored as sheet.aldl and
 * sheet.aldm. LayoutCells then sets the table bounds on the sheet. In Render, WriteHeaders writes
 * captions and item labels, and WriteData fills the cellValues matrix, indexed by row tuple and
 * column tuple, before ApplyCalculations writes plain or derived values for each data field.
 * Formula evaluation swaps renderState through PushRenderState, and ReleaseResources drops the
 * per-tuple record caches when a pass ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;

internal sealed class TableRenderer
{
	/// <summary>
	/// The order of this array is part of the tuple keys: AddSubtotals and AddSubtotalsPerDataField
	/// store i + 2 in keys[1] for the function at index i, so Sum becomes 2, Count 3 and Varp 12.
	/// Code 1 is used instead when calculated items or qeu() apply, 13 marks grand totals and 14
	/// the extra tuples added after a field's items; reordering the entries changes every stored
	/// subtotal code.
	/// </summary>
	private static readonly flv[] subtotalFunctions = new flv[]
	{
		flv.Sum, flv.Count, flv.Average, flv.Max, flv.Min, flv.Product,
		flv.CountNums, flv.StdDev, flv.StdDevp, flv.Var, flv.Varp
	};

	[Exclude]
	internal PivotTableCore sheet;

	[Exclude]
	internal CellGrid grid;

	[Exclude]
	internal ISheetData book;

	[Exclude]
	internal CacheKey styles;

	[Exclude]
	internal HeaderOptions options;

	/// <summary>
	/// Root of the row tree built by BuildAxisTrees; its Items list is set to the source records
	/// only while the tree is built and is null afterwards.
	/// </summary>
	internal LayoutData rowRoot;

	/// <summary>
	/// Root of the column tree, built and released the same way as rowRoot.
	/// </summary>
	internal LayoutData colRoot;

	/// <summary>
	/// Source records that pass the page-field keys and the hidden-item and label-filter exclusions
	/// of BuildSourceRecords; every axis tree and every computed value starts from this list.
	/// </summary>
	internal List<SourceRecord> sourceRecords;

	/// <summary>
	/// Pairs of [source field index, selected item index] from BuildFieldKeys; null when no page
	/// field has a selection inside its item range, which lets BuildSourceRecords skip the key
	/// test.
	/// </summary>
	internal int[][] filterKeys;

	/// <summary>
	/// Comes from sheet.alde.mku(); its length sizes the per-source-field hidden tables and the
	/// sort-order arrays, and a null value stops BuildSourceRecords and PrepareSortOrders early.
	/// </summary>
	private bool[] sourceFieldFlags;

	/// <summary>
	/// State read by the formula callbacks EvaluateCalculatedItem and EvaluateFieldReference;
	/// PushRenderState replaces it for one evaluation and callers restore the returned previous
	/// state afterwards.
	/// </summary>
	internal RenderState renderState;

	[Exclude]
	private EvalContext context;

	/// <summary>
	/// Axis of sheet.aldk, the field whose position is detailFieldIndex. Tuples on this axis get
	/// bit 4096 in keys[3] and, above detailFieldIndex, are expanded into one tuple per data field.
	/// </summary>
	internal FieldAxis primaryAxis;

	/// <summary>
	/// Position of sheet.aldk on its axis, or -1 when the table has none; tuple levels equal to it
	/// hold a data field index rather than an item index.
	/// </summary>
	internal int detailFieldIndex = -1;

	private bool hasCalculatedItems;

	private bool rowHasCalculatedItems;

	/// <summary>
	/// Index of the deepest row field that has a calculated item not flagged by apzp(), found by
	/// scanning row fields from last to first; -1 when none.
	/// </summary>
	private int rowCalculatedIndex = -1;

	/// <summary>
	/// Index of the first column field with a calculated item, found scanning from the left; -1
	/// when none.
	/// </summary>
	private int colCalculatedIndex = -1;

	private bool colHasCalculatedItems;

	/// <summary>
	/// True selects the tuple-by-tuple column header layout in WriteColumnArea; false writes one
	/// caption per data field in a single header row.
	/// </summary>
	internal bool isCompact;

	/// <summary>
	/// Set only when the table has no row, column or data fields; rendering then draws an outline
	/// border instead of content.
	/// </summary>
	internal bool isEmpty;

	internal bool showHeaders;

	/// <summary>
	/// Starts at 1 and grows in Initialize by one for each non-last row field that takes its own
	/// column; it can be reset to 0, and LayoutCells uses it to place the first data column.
	/// </summary>
	private int rowHeaderColumns = 1;

	internal int rowFieldCount;

	internal int colFieldCount;

	internal int dataFieldCount;

	internal int itemCount;

	/// <summary>
	/// Block that holds the page-field caption and value pairs, computed by ComputePageRange; all
	/// zero when there are no page fields.
	/// </summary>
	internal CellAreaBounds pageRange;

	/// <summary>
	/// Table bounds taken before any layout, so RemoveMergedAreas can also drop merged regions that
	/// lay over the earlier area.
	/// </summary>
	internal CellAreaBounds fullRange;

	/// <summary>
	/// Maps each field index to its position on its own axis; EvaluateCalculatedItem uses it to
	/// find which tuple level to replace.
	/// </summary>
	private int[] fieldPositions;

	[Exclude]
	internal ISheetData tempBook;

	/// <summary>
	/// Filled by FillIndexMap; the column of row level i is left + i - rowIndentOffsets[i], so
	/// levels that share a column map to the same cell.
	/// </summary>
	private int[] rowIndentOffsets;

	/// <summary>
	/// Initial value only; Initialize replaces it with the label set's text, and it is shown for
	/// empty items and used as the match value for filters on items without a value.
	/// </summary>
	private string emptyText = StringTable.buhs(-1669397111);

	private string rowCaption = string.Empty;

	private string columnCaption = string.Empty;

	private string allItemsText = string.Empty;

	private string multipleItemsText = string.Empty;

	private string totalText = string.Empty;

	/// <summary>
	/// Created by InitMergeStyle only when sheet.algv() is true, which is also the condition under
	/// which MergeRange is reached.
	/// </summary>
	private CellFormat mergeStyle;

	private MemberFlags mergeFlags;

	/// <summary>
	/// Values for every pair of row tuple and column tuple, sized by BuildTuples after both lists
	/// exist; the calculation passes read from it and write their results to the grid.
	/// </summary>
	private IPdfValue[,] cellValues;

	/// <summary>
	/// The list AddTuple appends to; BuildTuples points it first at the row list and then at the
	/// column list.
	/// </summary>
	private List<ItemTuple> currentTuples;

	internal List<ItemTuple> rowTuples;

	internal List<ItemTuple> colTuples;

	/// <summary>
	/// First index in the shared record list that TakeRecordsWithValue has not taken yet;
	/// AddLastFieldTuples resets it to 0 before each walk.
	/// </summary>
	private int scanStart;

	/// <summary>
	/// Per-field, per-item cache of source item indexes matched by a group item, filled by
	/// GetGroupMatches and cleared in ReleaseResources.
	/// </summary>
	private MatchSet[][] groupMatchCache;

	/// <summary>
	/// Despite its name, PrepareSortOrders stores the sort orders of column fields here, and
	/// BuildAxisTree reads them for the column axis.
	/// </summary>
	internal int[][] rowFieldKeys;

	/// <summary>
	/// Holds the sort orders of row fields, filled by PrepareSortOrders and read by BuildAxisTree
	/// for the row axis.
	/// </summary>
	internal int[][] colFieldKeys;

	/// <summary>
	/// The collaborators must be cached before Initialize, which reads options and the sheet's
	/// field lists.
	/// </summary>
	internal TableRenderer(PivotTableCore table)
	{
		renderState = new RenderState();
		sheet = table;
		book = sheet.alfd();
		styles = book.aqkn;
		grid = book.aqml();
		options = book.aqmj();
		Initialize();
	}

	private void Initialize()
	{
		// Captured first, while the bounds still describe the previous layout.
		fullRange = CellAreaBounds.avcj(sheet.aldn, sheet.aldp, sheet.aldo, sheet.aldq);
		ene labels = options.boxo().azqd();
		emptyText = labels.atiw();
		rowCaption = labels.ativ();
		columnCaption = labels.atiu();
		allItemsText = labels.atis();
		multipleItemsText = labels.atir();
		string text = labels.atiq();
		// Only a caption that differs from a fixed stored string is passed to sheet.algr.
		if (!StringTable.buhs(-1669826372).Equals(text))
		{
			sheet.algr(text);
		}
		totalText = labels.atip();
		rowFieldCount = sheet.alfp().bcya();
		colFieldCount = sheet.alfo().bcya();
		dataFieldCount = sheet.alfr().bcya();
		itemCount = sheet.alfq().bcya();
		fieldPositions = new int[sheet.alft().bcya()];
		for (int i = 0; i < fieldPositions.Length; i++)
		{
			fieldPositions[i] = sheet.alft()[i].qep();
		}
		// Copies each field's current position (qep) into qdt; BuildAxisTuples and the sheet.aldk
		// handling below compare qdt values, so they must be current.
		ResetFieldIndexes();
		// Clamps sheet.alfi to the smaller of the page-field count and sheet.alhj().
		sheet.alfi(Math.Min(itemCount, sheet.alhj()));
		if (itemCount > 0)
		{
			if (sheet.alhj() == 0)
			{
				sheet.alfi(itemCount);
			}
			// Page fields are laid out in lines of sheet.alhj() fields. With 5 page fields and 2
			// per line, fullLines is 2 and the remainder adds a third line, so one dimension
			// becomes 3 and the other 2; alij() chooses which of aldu and aldv gets which.
			bool hasRemainder = itemCount % sheet.alhj() != 0;
			int fullLines = itemCount / sheet.alhj();
			if (sheet.alij() == 0)
			{
				sheet.aldv = fullLines + (hasRemainder ? 1 : 0);
				sheet.aldu = sheet.alhj();
			}
			else
			{
				sheet.aldu = fullLines + (hasRemainder ? 1 : 0);
				sheet.aldv = sheet.alhj();
			}
		}
		// Runs after aldu and aldv are set and may move sheet.aldn down when the page area would
		// start above row 0.
		pageRange = ComputePageRange();
		if (colFieldCount == 0 && rowFieldCount == 0 && dataFieldCount == 0)
		{
			// A table with no fields of any kind renders as an empty frame, so nothing else in
			// Initialize is needed.
			isEmpty = true;
			isCompact = true;
			return;
		}
		showHeaders = true;
		// Without data fields the headers are shown only when sheet.aliz() is true.
		if (dataFieldCount == 0 && !sheet.aliz())
		{
			showHeaders = false;
		}
		// The only non-compact case is exactly one column field that is sheet.alfs(), more than
		// one data field and sheet.alhs() false; every other branch keeps the compact layout.
		if (sheet.algs() == hdr.Bottom)
		{
			isCompact = true;
		}
		else if (colFieldCount == 0)
		{
			isCompact = true;
		}
		else if (colFieldCount == 1)
		{
			if (dataFieldCount > 1 && sheet.alfs() == sheet.alfo()[0] && !sheet.alhs())
			{
				isCompact = false;
			}
			else
			{
				isCompact = true;
			}
		}
		else
		{
			isCompact = true;
		}
		if (sheet.aldk != null)
		{
			// Refreshes this field's position before it is read as detailFieldIndex.
			sheet.aldk.qdt = sheet.aldk.qep();
			primaryAxis = sheet.aldk.qdo;
			detailFieldIndex = sheet.aldk.qdt;
		}
		// Calculated items are looked for only when the source has entries in alde.mjs.
		if (sheet.alde != null && sheet.alde.mjs != null && sheet.alde.mjs.Count != 0)
		{
			int itemTotal = -1;
			// Scans row fields from the last one backward and stops at the first field that has a
			// calculated item not flagged by apzp().
			for (int rowIndex = rowFieldCount - 1; rowIndex >= 0; rowIndex--)
			{
				FieldDefinition rowField = sheet.alfp()[rowIndex];
				itemTotal = rowField.qdv().vzv();
				for (int i = 0; i < itemTotal; i++)
				{
					ItemValue item = rowField.qdv()[i];
					if (item.apzt() && !item.apzp())
					{
						rowCalculatedIndex = rowIndex;
						rowHasCalculatedItems = true;
						break;
					}
				}
				if (rowHasCalculatedItems)
				{
					break;
				}
			}
			// Column fields are scanned from the first one forward and, unlike rows, without the
			// apzp() check.
			for (int j = 0; j < colFieldCount; j++)
			{
				FieldDefinition colField = sheet.alfo()[j];
				itemTotal = colField.qdv().vzv();
				for (int k = 0; k < itemTotal; k++)
				{
					if (colField.qdv()[k].apzt())
					{
						colCalculatedIndex = j;
						colHasCalculatedItems = true;
						break;
					}
				}
				if (colHasCalculatedItems)
				{
					break;
				}
			}
			if (rowHasCalculatedItems || colHasCalculatedItems)
			{
				hasCalculatedItems = true;
			}
		}
		// Each row field except the last adds a header column unless it is not a data field and
		// has both qgd() and qgj() set, or it is a data field while both sheet.alhb() and
		// sheet.alha() hold. With three ordinary row fields that lack qgd(), the count goes from 1
		// to 3.
		for (int l = 0; l < rowFieldCount; l++)
		{
			FieldDefinition field = sheet.alfp()[l];
			if ((!field.qgd() || !field.qgj()) && !field.qen())
			{
				if (l != rowFieldCount - 1)
				{
					rowHeaderColumns++;
				}
			}
			else if (field.qen() && (!sheet.alhb() || !sheet.alha()) && l != rowFieldCount - 1)
			{
				rowHeaderColumns++;
			}
		}
		// With no row fields and at most one kind of other field, the row header column is dropped
		// completely when these settings hold.
		if (!sheet.alge() && rowFieldCount == 0 && options.boyy() && rowHeaderColumns == 1 && (dataFieldCount == 0 || colFieldCount == 0))
		{
			rowHeaderColumns = 0;
		}
		if (sheet.algv())
		{
			InitMergeStyle();
		}
		// Computes the shared-column offsets that WriteRowArea and its helpers apply to every row
		// level.
		rowIndentOffsets = new int[sheet.alfp().bcya()];
		FillIndexMap(sheet.alfp(), rowIndentOffsets);
	}

	/// <summary>
	/// Computes the page-field block from sheet.alhj() (fields per line), sheet.alij() (layout
	/// direction) and the table's top-left corner; returns an all-zero range when there are no page
	/// fields.
	/// </summary>
	private CellAreaBounds ComputePageRange()
	{
		CellAreaBounds result = default(CellAreaBounds);
		if (itemCount > 0)
		{
			bool hasRemainder = itemCount % sheet.alhj() != 0;
			int fullLines = itemCount / sheet.alhj();
			if (sheet.alij() == 0)
			{
				// The block ends two rows above the table top. With aldn 10 and alhj 3 the rows
				// run 6 to 8; if the start would be negative, the table top is moved to alhj + 1
				// and the block starts at row 0.
				result.avcf = sheet.aldn - sheet.alhj() - 1;
				if (result.avcf < 0)
				{
					sheet.aldn = sheet.alhj() + 1;
					result.avcf = 0;
				}
				result.avcg = sheet.aldn - 1 - 1;
				result.avch = sheet.aldp;
				// Each line takes three columns, caption then value. With 5 fields and 3 per line,
				// fullLines is 1 with a remainder, so avci is aldp + 2 + 0 + 2 = aldp + 4,
				// covering two lines.
				if (fullLines > 1 || (fullLines == 1 && hasRemainder))
				{
					result.avci = sheet.aldp + 2 + (fullLines - 1) * 3;
					result.avci += hasRemainder ? 2 : (-1);
				}
				else
				{
					result.avci = sheet.aldp + 1;
				}
			}
			else
			{
				// In the other direction one row is used per line, and the columns span alhj
				// caption and value pairs: with alhj 2, avci is aldp + 2 + 3 - 1 = aldp + 4.
				result.avcf = sheet.aldn - 1 - fullLines;
				result.avcf += hasRemainder ? (-1) : 0;
				result.avcg = sheet.aldn - 1 - 1;
				result.avch = sheet.aldp;
				result.avci = sheet.aldp + 2 + (sheet.alhj() - 1) * 3 - 1;
			}
		}
		return result;
	}

	/// <summary>
	/// Copies each field's position into qdt for every field of the table.
	/// </summary>
	internal void ResetFieldIndexes()
	{
		int count = sheet.alft().bcya();
		for (int i = 0; i < count; i++)
		{
			FieldDefinition field = sheet.alft()[i];
			field.qdt = field.qep();
		}
	}

	/// <summary>
	/// Finds the grid block covered by the tuples whose items satisfy the builder's header entries
	/// for one axis; returns null when no entry belongs to that axis or no tuple matches.
	/// </summary>
	internal static CellBlock FindMatchingRegion(PivotTableCore table, FieldList fields, RangeBuilder builder)
	{
		SourceHeader[] headers = new SourceHeader[fields.bcya()];
		int matched = 0;
		for (int i = 0; i < builder.GetEntries().Count; i++)
		{
			SourceHeader header = builder.GetEntries()[i];
			// Entries whose bmkl() is 65534 are skipped; the others are placed at the position of
			// their field on this axis.
			if (header.bmkl() != 65534)
			{
				FieldDefinition field = table.alft()[header.bmkl()];
				if (field.qdo == fields.bcxz())
				{
					headers[field.qep()] = header;
					matched++;
				}
			}
		}
		if (matched == 0)
		{
			return null;
		}
		List<ItemTuple> tuples = null;
		if (fields.bcxz() == FieldAxis.Row)
		{
			tuples = table.aldl;
		}
		else
		{
			tuples = table.aldm;
		}
		int startRow = -1;
		int startColumn = table.aldt;
		int endRow = startRow;
		int endColumn = startColumn;
		for (int j = 0; j < tuples.Count; j++)
		{
			ItemTuple tuple = tuples[j];
			int levels = tuple.butf();
			// Only tuples as deep as the number of matched entries are candidates, and every level
			// must be contained in the entry's MatchSet.
			if (matched == levels)
			{
				bool isMatch = true;
				for (int k = 0; k < matched; k++)
				{
					int item = tuple[k];
					if (!headers[k].bmke.uiy(item))
					{
						isMatch = false;
						break;
					}
				}
				if (!isMatch)
				{
					continue;
				}
				// On the first match the block is reset to the data origin (alds, aldt); each
				// match then shifts the start by the tuple's index along the axis.
				if (startRow == -1)
				{
					startRow = table.alds;
					startColumn = table.aldt;
					endRow = startRow;
					endColumn = startColumn;
				}
				if (fields.bcxz() == FieldAxis.Cloumn)
				{
					startColumn += j;
					endColumn = startColumn;
				}
				else
				{
					startRow += j;
					endRow = startRow;
				}
			}
		}
		if (startRow == -1)
		{
			return null;
		}
		return new CellBlock(CellAreaBounds.avcj(startRow, startColumn, endRow, endColumn), table.alfd().aqml());
	}

	/// <summary>
	/// Builds one SourceHeader per level of the tuple found at the given cell and adds each to
	/// target; the axis decides whether the row or the column offset from the data origin picks the
	/// tuple.
	/// </summary>
	internal static void ApplyItemStyles(RangeBuilder builder, jjo target, PivotTableCore table, int row, int column, FieldAxis axis, bool unused)
	{
		ItemTuple tuple = null;
		FieldList fields = null;
		if (axis == FieldAxis.Row)
		{
			List<ItemTuple> tuples = table.aldl;
			fields = table.alfp();
			tuple = tuples[row - table.alds];
		}
		else
		{
			List<ItemTuple> tuples = table.aldm;
			fields = table.alfo();
			tuple = tuples[column - table.aldt];
		}
		int count = tuple.butf();
		for (int i = 0; i < count; i++)
		{
			FieldDefinition field = fields[i];
			if (field.qdm == null)
			{
				continue;
			}
			int sourceIndex = field.qdm.qdq;
			int item = tuple[i];
			SourceHeader header = new SourceHeader();
			header.bmki(false);
			header.bmkh((ushort)sourceIndex);
			target.bwyx(header);
			// For a grand total tuple the builder's dirty or selected flag is set instead and the
			// header gets no MatchSet.
			if (tuple.butk())
			{
				if (axis == FieldAxis.Row)
				{
					builder.SetDirty(true);
				}
				else
				{
					builder.SetSelected(true);
				}
				continue;
			}
			header.bmke = new MatchSet(item);
			header.bmke.uit(item);
			// Only the deepest level of a tuple that stops before the axis' last field records the
			// field's aepf and qeg(); with aepf 3 and qeg() true, bmkf is (3 << 1) | 1 = 7.
			if (i == count - 1 && (fields.bcya() == 0 || i != fields.bcya() - 1))
			{
				header.bmkf = (ushort)((field.qdg.aepf << 1) | (field.qeg() ? 1 : 0));
			}
		}
	}

	/// <summary>
	/// Each of these style helpers creates a new gke around this renderer and forwards the call.
	/// </summary>
	internal void ApplyStyle(CellFormat format)
	{
		new gke(this).bdtr(format);
	}

	internal void ApplyStyleRange(int row, int column, CellFormat format)
	{
		new gke(this).bdss(row, column, format);
	}

	internal void ApplyStyleToRow(int row, CellFormat format)
	{
		new gke(this).bdss(row, format);
	}

	/// <summary>
	/// The order is required: filterKeys must exist before BuildSourceRecords filters by them, sort
	/// orders before BuildAxisTrees reads them, and both trees before BuildTuples flattens them.
	/// </summary>
	internal void RenderLayout(EvalContext evalContext)
	{
		filterKeys = BuildFieldKeys(-1);
		BuildSourceRecords();
		PrepareSortOrders();
		BuildAxisTrees(evalContext);
		BuildTuples(evalContext);
	}

	/// <summary>
	/// Draws a thin black outline around the table bounds: edges run between the corners and each
	/// corner cell gets its two outer sides.
	/// </summary>
	private void DrawEmptyBorder()
	{
		CellFormat leftBorder = new CellFormat(styles);
		leftBorder.blkk(BorderSides.LeftBorder, BorderLineStyle.Thin, Color.Black);
		for (int i = sheet.aldn + 1; i < sheet.aldo; i++)
		{
			grid.acjx(i, sheet.aldp, false).akxh(leftBorder);
		}
		CellFormat rightBorder = new CellFormat(styles);
		rightBorder.blkk(BorderSides.RightBorder, BorderLineStyle.Thin, Color.Black);
		for (int j = sheet.aldn + 1; j < sheet.aldo; j++)
		{
			grid.acjx(j, sheet.aldq, false).akxh(rightBorder);
		}
		CellFormat topBorder = new CellFormat(styles);
		topBorder.blkk(BorderSides.TopBorder, BorderLineStyle.Thin, Color.Black);
		for (int k = sheet.aldp + 1; k < sheet.aldq; k++)
		{
			grid.acjx(sheet.aldn, k, false).akxh(topBorder);
		}
		CellFormat bottomBorder = new CellFormat(styles);
		bottomBorder.blkk(BorderSides.BottomBorder, BorderLineStyle.Thin, Color.Black);
		for (int l = sheet.aldp + 1; l < sheet.aldq; l++)
		{
			grid.acjx(sheet.aldo, l, false).akxh(bottomBorder);
		}
		CellFormat corner;
		Cell topLeft = grid.acjx(sheet.aldn, sheet.aldp, false);
		corner = new CellFormat(styles);
		corner.blkk(BorderSides.LeftBorder, BorderLineStyle.Thin, Color.Black);
		corner.blkk(BorderSides.TopBorder, BorderLineStyle.Thin, Color.Black);
		topLeft.akxh(corner);
		Cell topRight = grid.acjx(sheet.aldn, sheet.aldq, false);
		corner = new CellFormat(styles);
		corner.blkk(BorderSides.RightBorder, BorderLineStyle.Thin, Color.Black);
		corner.blkk(BorderSides.TopBorder, BorderLineStyle.Thin, Color.Black);
		topRight.akxh(corner);
		Cell bottomLeft = grid.acjx(sheet.aldo, sheet.aldp, false);
		corner = new CellFormat(styles);
		corner.blkk(BorderSides.LeftBorder, BorderLineStyle.Thin, Color.Black);
		corner.blkk(BorderSides.BottomBorder, BorderLineStyle.Thin, Color.Black);
		bottomLeft.akxh(corner);
		Cell bottomRight = grid.acjx(sheet.aldo, sheet.aldq, false);
		corner = new CellFormat(styles);
		corner.blkk(BorderSides.RightBorder, BorderLineStyle.Thin, Color.Black);
		corner.blkk(BorderSides.BottomBorder, BorderLineStyle.Thin, Color.Black);
		bottomRight.akxh(corner);
	}

	/// <summary>
	/// Clears the page block and the table block using the bounds of the previous layout, then
	/// drops the sheet's style tables alej, alek and alei, which GetPendingStyle, ApplyAreaStyle
	/// and ApplyPageStyle index into.
	/// </summary>
	private void ClearArea()
	{
		int top = sheet.aldn;
		int left = sheet.aldp;
		int bottom = sheet.aldo;
		int right = sheet.aldq;
		if (itemCount > 0)
		{
			grid.ackj(pageRange.avcf, pageRange.avch, pageRange.avcg, pageRange.avci);
		}
		grid.ackj(top, left, bottom, right);
		sheet.alej = null;
		sheet.alek = null;
		sheet.alei = null;
	}

	/// <summary>
	/// Full render: clear the old area, lay out, write content or an empty frame, optionally
	/// autofit and release caches. It does nothing when the source has no records.
	/// </summary>
	[dly(false)]
	internal void Render(EvalContext evalContext)
	{
		context = evalContext;
		hos records = sheet.alde.mks();
		if (records == null || records.Count == 0)
		{
			return;
		}

		// tempBook makes GetDiscontiguousFields read the book's tables through aqon() during this
		// render; it is reset to null below.
		tempBook = sheet.alfd();
		// ClearArea must run before LayoutCells, because it uses the bounds of the previous
		// layout.
		ClearArea();
		RenderLayout(evalContext);
		LayoutCells();
		// Runs after LayoutCells so the new bounds are known when overlapping merged regions are
		// removed.
		RemoveMergedAreas();
		if (!isEmpty)
		{
			gke writer = new gke(this);
			writer.bdst();
			writer.bdsz();
			// Page fields and headers are written between the writer's bdsz and bdty calls.
			WritePageFields();
			WriteHeaders(evalContext);
			writer.bdty();
			writer.bdtx();
			sheet.aleo = true;
		}
		else
		{
			DrawEmptyBorder();
		}

		tempBook = null;
		try
		{
			// Autofit runs only when sheet.algp() is set and the table spans fewer than 20000
			// rows; any exception from it is ignored so the render still completes.
			if (sheet.algp() && sheet.aldo - sheet.aldn < 20000)
			{
				fqa autoFit = new fqa();
				autoFit.azff(true);
				book.aqme(sheet.aldn, sheet.aldp, sheet.aldo, sheet.aldq, autoFit);
			}
		}
		catch (Exception)
		{
		}
		ReleaseResources();
	}

	/// <summary>
	/// Clears the renderer link in the evaluation context, the group cache and each tuple's cached
	/// records and flags, so those caches are not kept between passes.
	/// </summary>
	internal void ReleaseResources()
	{
		if (context != null)
		{
			context.bbza.yrp = null;
			context = null;
		}
		groupMatchCache = null;
		if (rowTuples != null)
		{
			foreach (ItemTuple item in rowTuples)
			{
				item.busx = null;
				item.busy = null;
				item.busz = false;
			}
		}
		if (colTuples == null)
		{
			return;
		}
		foreach (ItemTuple item2 in colTuples)
		{
			item2.busx = null;
			item2.busy = null;
			item2.busz = false;
		}
	}

	/// <summary>
	/// Recomputes the layout without writing content; the previous bottom and right are read after
	/// RenderLayout but before LayoutCells changes them, so ClearExtraCells can reset cells the
	/// table no longer covers.
	/// </summary>
	internal void RefreshLayout(EvalContext evalContext)
	{
		context = evalContext;
		if (sheet.alde.mks() != null)
		{
			RenderLayout(evalContext);
			int previousBottom = sheet.aldo;
			int previousRight = sheet.aldq;
			LayoutCells();
			ClearExtraCells(previousBottom, previousRight);
			ReleaseResources();
		}
	}

	/// <summary>
	/// When the table shrank, every cell inside the old rectangle but outside the new one gets the
	/// default style and akxj(). With an old bottom of 20 and a new one of 15, rows 16 to 20 are
	/// reset across the old width.
	/// </summary>
	private void ClearExtraCells(int previousBottom, int previousRight)
	{
		if (previousBottom > sheet.aldo || previousRight > sheet.aldq)
		{
			int defaultStyleIndex = styles.wol().ajyl(new CellFormat(styles));
			for (int i = sheet.aldn; i <= previousBottom; i++)
			{
				for (int j = sheet.aldp; j <= previousRight; j++)
				{
					if (i > sheet.aldo || j > sheet.aldq)
					{
						Cell cell = grid.acjx(i, j, false);
						cell.akyw(defaultStyleIndex);
						cell.akxj();
					}
				}
			}
		}
	}

	/// <summary>
	/// A style index of -1 or 15 counts as no custom style.
	/// </summary>
	private bool HasCustomStyle(int row, int column)
	{
		int styleIndex = grid.aclh(row, column);
		return styleIndex != -1 && styleIndex != 15;
	}

	/// <summary>
	/// Restores the default style on styled cells of the table and page block, keeping cells with
	/// number formats when keepNumberFormats is set.
	/// </summary>
	private void ResetStyles(bool keepNumberFormats)
	{
		sheet.alej = null;
		sheet.alek = null;
		sheet.alei = null;
		int defaultStyleIndex = styles.wol().ajyl(new CellFormat(styles));
		for (int i = sheet.aldn; i <= sheet.aldo; i++)
		{
			for (int j = sheet.aldp; j <= sheet.aldq; j++)
			{
				if (HasCustomStyle(i, j))
				{
					Cell cell = grid.acjx(i, j, false);
					ResetCellStyle(defaultStyleIndex, cell, keepNumberFormats);
				}
			}
		}
		if (itemCount <= 0)
		{
			return;
		}
		int written = 0;
		Cell pageCell = null;
		// Page cells are reset in caption and value pairs. In the first direction the loop
		// advances three columns per line and walks rows inside each; written stops both loops
		// once itemCount pairs are handled.
		if (sheet.alij() == 0)
		{
			for (int k = pageRange.avch; k <= pageRange.avci; k += 3)
			{
				if (written >= itemCount)
				{
					break;
				}
				for (int l = pageRange.avcf; l <= pageRange.avcg && written < itemCount; written++, l++)
				{
					pageCell = grid.acjx(l, k, false);
					ResetCellStyle(defaultStyleIndex, pageCell, keepNumberFormats);
					pageCell = grid.acjx(l, k + 1, false);
					ResetCellStyle(defaultStyleIndex, pageCell, keepNumberFormats);
				}
			}
			return;
		}
		// In the other direction rows are walked outside and pairs three columns apart inside.
		for (int m = pageRange.avcf; m <= pageRange.avcg && written < itemCount; m++)
		{
			for (int n = pageRange.avch; n <= pageRange.avci && written < itemCount; n += 3, written++)
			{
				pageCell = grid.acjx(m, n, false);
				ResetCellStyle(defaultStyleIndex, pageCell, keepNumberFormats);
				pageCell = grid.acjx(m, n + 1, false);
				ResetCellStyle(defaultStyleIndex, pageCell, keepNumberFormats);
			}
		}
	}

	/// <summary>
	/// With keepNumberFormats only cells with number format 0 and no custom format string are
	/// reset, so formatted cells keep their formats.
	/// </summary>
	private static void ResetCellStyle(int styleIndex, Cell cell, bool keepNumberFormats)
	{
		if (keepNumberFormats)
		{
			CellFormat format = cell.akys();
			int number = format.blls();
			string custom = format.bllv();
			if (number == 0 && string.IsNullOrEmpty(custom))
			{
				cell.akyw(styleIndex);
			}
		}
		else
		{
			cell.akyw(styleIndex);
		}
	}

	/// <summary>
	/// Re-renders into existing cells. External sources proceed even without source records; other
	/// sources need records. Any exception clears the sheet's style tables instead of propagating.
	/// </summary>
	internal void RenderWithCells(EvalContext evalContext)
	{
		context = evalContext;
		if (sheet.alde == null || (sheet.alde.mkm() != LinkType.External && sheet.alde.mks() == null))
		{
			return;
		}
		try
		{
			if (sheet.alde.mkm() != LinkType.External)
			{
				// Styles are reset before layout, keeping number formats when any row or column
				// field defines one.
				ResetStyles(HasNumberFormats());
			}
			// RenderLayout recomputes filterKeys from the same page-field selections.
			filterKeys = GetPageFilterKeys();
			RenderLayout(evalContext);
			if (!isEmpty)
			{
				gke writer = new gke(this);
				writer.bdst();
				writer.bdsz();
				writer.bdsv();
				writer.bdty();
				writer.bdtx();
				sheet.aleo = true;
			}
			else
			{
				// An empty table loses all cell styles, including number formats, before its frame
				// is drawn.
				ResetStyles(false);
				DrawEmptyBorder();
			}
		}
		catch (Exception)
		{
			sheet.alek = null;
			sheet.alej = null;
			sheet.alei = null;
		}
	}

	private bool HasNumberFormats()
	{
		for (int i = 0; i < rowFieldCount; i++)
		{
			FieldDefinition field = sheet.alfp()[i];
			if (field.qdg != null && (field.qdg.aepj != 0 || !string.IsNullOrEmpty(field.qdg.aepk)))
			{
				return true;
			}
		}
		for (int j = 0; j < colFieldCount; j++)
		{
			FieldDefinition field2 = sheet.alfo()[j];
			if (field2.qdg != null && (field2.qdg.aepj != 0 || !string.IsNullOrEmpty(field2.qdg.aepk)))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Writes a row field caption into cell. When sheet.alid() is false the cell is only styled.
	/// The first field shows its own caption only when alfp().bcxy() and sheet.alhb() are false;
	/// otherwise it shows sheet.alib() or, when that is null, rowCaption. Empty captions fall back
	/// to qeq().
	/// </summary>
	private void WriteRowFieldCaption(FieldDefinition field, int index, Cell cell, bool compact, bool subtotalTop)
	{
		if (!sheet.alid())
		{
			ApplyAreaStyle(cell);
			return;
		}
		if (index == 0)
		{
			if (!sheet.alfp().bcxy() && !sheet.alhb())
			{
				if (field.qes() != null && field.qes().Length > 0)
				{
					cell.akxh(field.qes());
				}
				else
				{
					cell.akxh(field.qeq());
				}
			}
			else if (sheet.alib() != null)
			{
				cell.akxh(sheet.alib());
			}
			else
			{
				cell.akxh(rowCaption);
			}
		}
		else if (field.qes() != null && field.qes().Length > 0)
		{
			cell.akxh(field.qes());
		}
		else
		{
			cell.akxh(field.qeq());
		}
		ApplyAreaStyle(cell);
	}

	/// <summary>
	/// Writes header captions, column labels, row field captions and row labels, then the data.
	/// Cells that receive no text still get the pending area style so the header block stays
	/// consistently formatted.
	/// </summary>
	private void WriteHeaders(EvalContext evalContext)
	{
		if (isEmpty)
		{
			return;
		}
		Cell cell = null;
		int top = sheet.aldn;
		int left = sheet.aldp;
		int dataLeft = sheet.aldt;
		_ = sheet.aldr;
		int dataTop = sheet.alds;
		if (isCompact)
		{
			// With a single data field its caption goes to the top-left cell, or to the first data
			// column when there are no column fields and sheet.alge() is false; the other header
			// cells only get pending styles.
			if (dataFieldCount == 1)
			{
				int captionColumn = ((colFieldCount == 0 && !sheet.alge()) ? dataLeft : left);
				Cell captionCell = grid.acjx(top, captionColumn, false);
				captionCell.akxh(sheet.alfr()[0].qes());
				ApplyAreaStyle(captionCell);
				// Without column fields the styled range runs through the table's last column.
				int endColumn = ((colFieldCount == 0) ? (sheet.aldq + 1) : dataLeft);
				for (int i = top; i < dataTop; i++)
				{
					for (int j = left; j < endColumn; j++)
					{
						if (i == top && j == captionColumn)
						{
							continue;
						}
						CellFormat pending = GetPendingStyle(i, j);
						if (pending != null)
						{
							cell = grid.acjx(i, j, false);
							SetCellStyle(cell, pending);
						}
					}
				}
			}
			else
			{
				for (int k = top; k < dataTop; k++)
				{
					for (int l = left; l < dataLeft; l++)
					{
						CellFormat pending2 = GetPendingStyle(k, l);
						if (pending2 != null)
						{
							cell = grid.acjx(k, l, false);
							SetCellStyle(cell, pending2);
						}
					}
				}
			}
			if (colFieldCount != 0)
			{
				if (sheet.alid())
				{
					for (int m = 0; m < colFieldCount; m++)
					{
						if (dataLeft + m <= sheet.aldq)
						{
							// A column field that follows a field with qgc() set shares its
							// caption cell, so it only receives the pending style.
							if (m > 0 && sheet.alfo()[m - 1].qgc())
							{
								CellFormat pending3 = GetPendingStyle(top, dataLeft + m);
								if (pending3 != null)
								{
									cell = grid.acjx(top, dataLeft + m, false);
									SetCellStyle(cell, pending3);
								}
								continue;
							}
							string text = sheet.alfo()[m].qes();
							cell = grid.acjx(top, dataLeft + m, false);
							// The first column field shows sheet.alia() or columnCaption when
							// sheet.alhb() is set; later fields show their own captions only when
							// sheet.alhb() is false and are otherwise left blank but styled.
							if (m == 0)
							{
								if (sheet.alhb())
								{
									if (sheet.alia() != null)
									{
										cell.akxh(sheet.alia());
									}
									else
									{
										cell.akxh(columnCaption);
									}
								}
								else if (text != null && text.Length > 0)
								{
									cell.akxh(text);
								}
								else
								{
									cell.akxh(sheet.alfo()[m].qeq());
								}
							}
							else if (!sheet.alhb())
							{
								if (text != null && text.Length > 0)
								{
									cell.akxh(text);
								}
								else
								{
									cell.akxh(sheet.alfo()[m].qeq());
								}
							}
							ApplyAreaStyle(cell);
						}
					}
					if (dataLeft + colFieldCount <= sheet.aldq)
					{
						for (int n = dataLeft + colFieldCount; n <= sheet.aldq; n++)
						{
							CellFormat pending4 = GetPendingStyle(top, n);
							if (pending4 != null)
							{
								cell = grid.acjx(top, n, false);
								SetCellStyle(cell, pending4);
							}
						}
					}
					if (showHeaders)
					{
						// A single column field whose source index is negative or 65534 starts its
						// labels in the top row; otherwise the labels start one row lower, under
						// the captions.
						if (!sheet.alge() && colFieldCount == 1 && (sheet.alfo()[0].qdq < 0 || sheet.alfo()[0].qdq == 65534) && !sheet.alhs())
						{
							WriteColumnArea(top, dataLeft);
						}
						else
						{
							WriteColumnArea(top + 1, dataLeft);
						}
					}
				}
				else if (showHeaders)
				{
					if (sheet.alge() || (dataFieldCount == 1 && colFieldCount > 0))
					{
						WriteColumnArea(top + 1, dataLeft);
					}
					else
					{
						WriteColumnArea(top, dataLeft);
					}
				}
			}
			else if (showHeaders && dataFieldCount != 0)
			{
				// With data fields but no column fields a fixed caption is written above the data
				// column; where it goes depends on whether sheet.alfs() exists and on the row
				// tuples.
				if (sheet.alfs() == null)
				{
					if (rowTuples != null && rowTuples.Count != 0 && top + 1 < sheet.alds)
					{
						cell = grid.acjx(top + 1, dataLeft, false);
						cell.akxh(StringTable.buhs(-1669483780));
						ApplyAreaStyle(cell);
					}
					else if (rowFieldCount == 0 && colFieldCount == 0 && dataFieldCount > 0)
					{
						cell = grid.acjx(top, dataLeft, false);
						cell.akxh(StringTable.buhs(-1669483780));
						ApplyAreaStyle(cell);
					}
				}
				else if (rowTuples != null && rowTuples.Count != 0)
				{
					cell = grid.acjx(top, dataLeft, false);
					cell.akxh(StringTable.buhs(-1669483780));
					ApplyAreaStyle(cell);
				}
			}
		}
		else if (showHeaders)
		{
			WriteColumnArea(top, dataLeft);
		}
		if (rowFieldCount != 0)
		{
			bool previousCompact = sheet.alfp()[0].qgj();
			bool previousSubtotalTop = sheet.alfp()[0].qgd();
			int captionRow = 0;
			int skipped = 0;
			// The row caption row is one below the top when data lies on rows without
			// sheet.alfs(), or in a specific outline case with no column or data fields; otherwise
			// it is the top row.
			captionRow = ((sheet.alfs() == null && sheet.alge()) ? (top + 1) : ((!styles.wnn().boyy() && sheet.algs() == hdr.Bottom && colFieldCount == 0 && rowFieldCount != 0 && dataFieldCount == 0) ? (top + 1) : top));
			for (int index = 0; index < rowFieldCount; index++)
			{
				FieldDefinition field = sheet.alfp()[index];
				// A field that follows one with both qgj() and qgd() shares that field's column,
				// so it is skipped and skipped shifts later captions left. With fields A (both
				// flags), B and C, B is skipped and C is written at left + 1.
				if (previousCompact && index > 0 && previousSubtotalTop)
				{
					previousCompact = sheet.alfp()[index].qgj();
					previousSubtotalTop = sheet.alfp()[index].qgd();
					skipped++;
					continue;
				}
				if (colFieldCount != 0)
				{
					if (sheet.alid())
					{
						if (colFieldCount == 1 && (sheet.alfo()[0].qdq == -2 || sheet.alfo()[0].qdq == 65534) && !sheet.alhs() && !sheet.alge())
						{
							cell = grid.acjx(top, left + index - skipped, false);
							WriteRowFieldCaption(field, index, cell, previousCompact, previousSubtotalTop);
						}
						else
						{
							// With column fields present, row captions go on the last
							// column-caption row, top + colFieldCount.
							cell = grid.acjx(top + 1 + colFieldCount - 1, left + index - skipped, false);
							WriteRowFieldCaption(field, index, cell, previousCompact, previousSubtotalTop);
						}
					}
				}
				else
				{
					cell = grid.acjx(captionRow, left + index - skipped, false);
					WriteRowFieldCaption(field, index, cell, previousCompact, previousSubtotalTop);
				}
				previousCompact = sheet.alfp()[index].qgj();
				previousSubtotalTop = sheet.alfp()[index].qgd();
			}
			if (showHeaders)
			{
				WriteRowArea(dataTop, left);
			}
		}
		else if (showHeaders && dataFieldCount != 0)
		{
			cell = grid.acjx(dataTop, left, false);
			cell.akxh(StringTable.buhs(-1669483780));
			ApplyAreaStyle(cell);
		}
		WriteData();
	}

	/// <summary>
	/// Fills cellValues in two passes: tuples whose butd() is true first and all others second, so
	/// the second pass can read the first pass's results when CollectSiblingValue uses cached
	/// values. ApplyCalculations then writes the cells.
	/// </summary>
	private void WriteData()
	{
		if (dataFieldCount != 0)
		{
			int count = rowTuples.Count;
			for (int i = 0; i < count; i++)
			{
				ItemTuple tuple = rowTuples[i];
				ComputeRowValues(i, tuple, tuple.busx, true);
			}
			for (int j = 0; j < count; j++)
			{
				ItemTuple tuple2 = rowTuples[j];
				ComputeRowValues(j, tuple2, tuple2.busx, false);
			}
			ApplyCalculations();
		}
		else if (colFieldCount > 0)
		{
			WriteDataCells(-1);
		}
	}

	/// <summary>
	/// Writes each data field's cells through the calculation its qft().red() selects; the default
	/// case writes the values from cellValues unchanged.
	/// </summary>
	private void ApplyCalculations()
	{
		for (int i = 0; i < dataFieldCount; i++)
		{
			FieldDefinition field = sheet.alfr()[i];
			AggregateContext calc = new AggregateContext(i, this);
			switch (field.qft().red())
			{
			case iyy.DifferenceFrom:
			case iyy.PercentOf:
			case iyy.PercentOfDifferenceFrom:
				ApplyDifference(calc);
				break;
			case iyy.RunningTotal:
			case iyy.PercentOfRunningTotal:
				ApplyRunningTotal(calc);
				break;
			case iyy.RankAscending:
			case iyy.RankDescending:
				ApplyRank(calc);
				break;
			case iyy.PercentOfRow:
			case iyy.PercentOfColumn:
			case iyy.PercentOfTotal:
				ApplyPercentOf(calc);
				break;
			case iyy.PercentOfParentRow:
			case iyy.PercentOfParentColumn:
				ApplyParentPercent(calc);
				break;
			case iyy.PercentOfParent:
				ApplyParentFieldPercent(calc);
				break;
			case iyy.Index:
				ApplyIndex(calc);
				break;
			default:
				WriteDataCells(i);
				break;
			}
		}
	}

	/// <summary>
	/// Builds the label text for an item. Integral numbers lose their decimals (3.0 gives "3", 2.5
	/// stays "2.5"), booleans map to one of two fixed strings, dates use the custom format string,
	/// then the number format id, then DateTime.ToString(), and an empty value gives emptyText.
	/// </summary>
	private string FormatItemText(ItemValue item, CellFormat format)
	{
		iee value = item.aqad();
		if (value != null && value.ldl() != app.Empty)
		{
			switch (value.ldl())
			{
			case app.Numeric:
			{
				double number = value.ldo();
				if (number == (double)(long)number)
				{
					return ((long)number).ToString();
				}
				return number.ToString();
			}
			case app.Boolean:
				if (!value.lru())
				{
					return StringTable.buhs(-1669522555);
				}
				return StringTable.buhs(-1669522824);
			case app.Empty:
				return emptyText;
			case app.DateTime:
			{
				DateTime date = value.bprm();
				if (!format.bllw().Equals(string.Empty))
				{
					return styles.wnn().boxo().azqa()
						.acgz(format.bllw(), (object)date, false)
						.canm();
				}
				if (format.blls() != 0)
				{
					return styles.wnn().boxo().azqa()
						.acgz(format.blls(), (object)date)
						.canm();
				}
				return date.ToString();
			}
			case app.Text:
			case app.ErrorValue:
				return value.ldk();
			}
		}
		else
		{
			// An item without a typed value falls back to its aqaf() text and then to emptyText.
			string text = item.aqaf();
			if (text != null && text.Length > 0)
			{
				return text;
			}
		}
		return emptyText;
	}

	/// <summary>
	/// Returns the value written into an item's label cell: apzg() when set, aqab() for dates, the
	/// typed value otherwise, and the item text or emptyText when there is no value.
	/// </summary>
	private object GetItemValue(ItemValue item)
	{
		if (item.apzg != null)
		{
			return item.apzg;
		}
		iee value = item.aqad();
		if (value == null || value.ldl() == app.Empty)
		{
			string text = item.aqaf();
			if (text != null && text.Length > 0)
			{
				return text;
			}
			return emptyText;
		}
		if (value.ldl() == app.DateTime)
		{
			return item.aqab();
		}
		return value.ldj();
	}

	/// <summary>
	/// Fills offsets with how many earlier levels share a column with the level after them: a field
	/// with both qgj() and qgd(), or a data field when the list owner has alha() and alhb(), adds
	/// one. For three fields whose first two have both flags the offsets are 0, 1, 2, every level
	/// lands in the first column, and the method returns true because the count reached fieldCount
	/// - 1.
	/// </summary>
	internal static bool FillIndexMap(FieldList fields, int[] offsets)
	{
		int offset = 0;
		for (int i = 0; i < fields.bcya(); i++)
		{
			offsets[i] = offset;
			FieldDefinition field = fields[i];
			if (i == fields.bcya() - 1)
			{
				break;
			}
			if ((field.qgj() && field.qgd()) || (field.qen() && fields.bcxv.alha() && fields.bcxv.alhb()))
			{
				offset++;
			}
		}
		return offset == fields.bcya() - 1;
	}

	/// <summary>
	/// Row labels are merged only when algv() is set, there are at least two row fields and none of
	/// them has qgd().
	/// </summary>
	private bool ShouldMergeRowLabels()
	{
		if (sheet.algv() && rowFieldCount > 1)
		{
			for (int i = 0; i < sheet.alfp().bcya(); i++)
			{
				if (sheet.alfp()[i].qgd())
				{
					return false;
				}
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// Applies pending styles to the header columns of levels fromLevel up to toLevel; consecutive
	/// levels that map to the same column through rowIndentOffsets are styled once.
	/// </summary>
	private void ApplyRowHeaderStyles(int row, int fromLevel, int toLevel, int left)
	{
		if (fromLevel == toLevel)
		{
			return;
		}
		int lastColumn = -1;
		for (int i = fromLevel; i < toLevel; i++)
		{
			int column = i + left - rowIndentOffsets[i];
			if (lastColumn != column)
			{
				lastColumn = column;
				CellFormat pending = GetPendingStyle(row, column);
				if (pending != null)
				{
					Cell cell = grid.acjx(row, column, false);
					SetCellStyle(cell, pending);
				}
			}
		}
	}

	/// <summary>
	/// The level argument is overwritten; the loop writes one label row per level from the tuple's
	/// butb() to its butf() depth. At detailFieldIndex a tuple that carries a data field index
	/// shows that data field's caption.
	/// </summary>
	private void WriteColumnItems(ItemTuple tuple, int top, int left, int index, int level)
	{
		for (level = tuple.butb(); level < tuple.butf(); level++)
		{
			Cell cell = null;
			if (tuple.butl() && level == detailFieldIndex)
			{
				int dataIndex = tuple.butm();
				cell = grid.acjx(top + level, left + index, false);
				cell.akxh(sheet.alfr()[dataIndex].qes());
				ApplyAreaStyle(cell);
			}
			else
			{
				int itemIndex = tuple[level];
				ItemValue item = sheet.alfo()[level].qdv()[itemIndex];
				cell = grid.acjx(top + level, left + index, false);
				object value = GetItemValue(item);
				cell.akxd(value);
				CellFormat format = BuildCellStyle(styles, sheet.alfo()[level], item);
				// The item's format is written only for dates or when the field or item supplies a
				// number format.
				if (value is DateTime || !format.bllw().Equals(string.Empty) || format.blls() != 0)
				{
					cell.akxd(format);
				}
				ApplyAreaStyle(cell);
			}
		}
	}

	/// <summary>
	/// Subtotal labels are the item text plus either a fixed separator and the data field caption,
	/// when the tuple carries a data field index and starts above the detail level, or the suffix
	/// from tuple.buta(options).
	/// </summary>
	private void WriteColumnSubtotal(ItemTuple tuple, int top, int left, int index, int level)
	{
		ItemValue item = sheet.alfo()[level].qdv()[tuple[level]];
		Cell cell = grid.acjx(top + level, left + index, false);
		CellFormat format = BuildCellStyle(styles, sheet.alfo()[level], item);
		string text = FormatItemText(item, format);
		if (tuple.butl() && tuple.butb() < detailFieldIndex)
		{
			int dataIndex = tuple.butm();
			cell.akxh(text + StringTable.buhs(-1669522762) + sheet.alfr()[dataIndex].qes());
		}
		else
		{
			cell.akxh(text + tuple.buta(options));
		}
		ApplyAreaStyle(cell);
	}

	private void WriteRowSubtotal(ItemTuple tuple, int top, int left, int index, int level)
	{
		ItemValue item = sheet.alfp()[level].qdv()[tuple[level]];
		int offset = rowIndentOffsets[level];
		int column = left + level - offset;
		Cell cell = grid.acjx(top + index, column, false);
		CellFormat format = BuildCellStyle(styles, sheet.alfp()[level], item);
		string text = FormatItemText(item, format);
		if (tuple.butl() && tuple.butb() < detailFieldIndex)
		{
			int dataIndex = tuple.butm();
			cell.akxh(text + StringTable.buhs(-1669522762) + sheet.alfr()[dataIndex].qes());
		}
		else
		{
			cell.akxh(text + tuple.buta(options));
		}
		ApplyAreaStyle(cell);
	}

	/// <summary>
	/// Uses sheet.alji() or sheet.alhl() when there is one data field or the tuple carries no data
	/// field index; otherwise totalText plus a separator and that data field's caption.
	/// </summary>
	private void WriteGrandTotalLabel(ItemTuple tuple, int row, int column)
	{
		Cell cell = null;
		if (dataFieldCount == 1 || !tuple.butl())
		{
			cell = grid.acjx(row, column, false);
			if (sheet.alji() != null)
			{
				cell.akxh(sheet.alji());
			}
			else
			{
				cell.akxh(sheet.alhl());
			}
		}
		else
		{
			int dataIndex = tuple.butm();
			cell = grid.acjx(row, column, false);
			cell.akxh(totalText + StringTable.buhs(-1669522762) + sheet.alfr()[dataIndex].qes());
		}
		ApplyAreaStyle(cell);
	}

	private void WriteRowItems(ItemTuple tuple, int top, int left, int index, int level)
	{
		Cell cell = null;
		for (int i = tuple.butb(); i < tuple.butf(); i++)
		{
			int offset = rowIndentOffsets[i];
			int column = left + i - offset;
			// Detail levels show the data field caption, and nothing is written when the index is
			// out of range.
			if (tuple.butl() && i == detailFieldIndex)
			{
				int dataIndex = tuple.butm();
				if (dataIndex < dataFieldCount)
				{
					cell = grid.acjx(top + index, column, false);
					cell.akxh(sheet.alfr()[dataIndex].qes());
					ApplyAreaStyle(cell);
				}
				continue;
			}
			int itemIndex = tuple[i];
			ItemValue item = sheet.alfp()[i].qdv()[itemIndex];
			cell = grid.acjx(top + index, column, false);
			if (cell != null)
			{
				object value = GetItemValue(item);
				cell.akxd(value);
				CellFormat format = BuildCellStyle(styles, sheet.alfp()[i], item);
				// Date values without any format get number format 14 before the format is
				// applied.
				if (value is DateTime && format.bllw().Equals(string.Empty) && format.blls() == 0)
				{
					format.blkw(14);
				}
				if (cell != null)
				{
					cell.akxd(format);
				}
				ApplyAreaStyle(cell);
			}
		}
	}

	/// <summary>
	/// Writes every row tuple's labels into its row, from the first data row down.
	/// </summary>
	private void WriteRowArea(int top, int left)
	{
		bool mergeLabels = ShouldMergeRowLabels();
		int count = rowTuples.Count;
		for (int i = 0; i < count; i++)
		{
			ItemTuple tuple = rowTuples[i];
			if (tuple.butb() > 0)
			{
				for (int j = 0; j < tuple.butb(); j++)
				{
					// Levels above the tuple's starting level are normally blank; fields with
					// qfc() repeat the label from the row above, copying its style index when that
					// cell's akxz() is Inherited.
					if (sheet.alfp()[j].qfc() && top + i - 1 >= 0)
					{
						Cell cell = grid.acjx(top + i, left + j, false);
						Cell above = grid.acjx(top + i - 1, left + j, false);
						cell.akxh(above.alad());
						if (above.akxz() == ivr.Inherited)
						{
							cell.akyw(above.akza());
						}
					}
				}
			}
			// Blank tuples only get styles across all row levels.
			if (tuple.butc() == hbq.Blank)
			{
				ApplyRowHeaderStyles(top + i, 0, rowFieldCount, left);
				continue;
			}
			ApplyRowHeaderStyles(top + i, 0, tuple.butb(), left);
			int level = tuple.butb();
			if (tuple.butj())
			{
				WriteRowSubtotal(tuple, top, left, i, level);
			}
			else if (tuple.butk())
			{
				WriteGrandTotalLabel(tuple, top + i, left);
			}
			else
			{
				WriteRowItems(tuple, top, left, i, level);
			}
			ApplyRowHeaderStyles(top + i, tuple.butf(), rowFieldCount, left);
			// Merging is decided once per call by ShouldMergeRowLabels.
			if (mergeLabels)
			{
				MergeLabels(sheet.alfp(), rowTuples, tuple, i, top + i, left);
			}
		}
	}

	/// <summary>
	/// Merges label cells of one tuple over the following tuples that repeat its items. For a tuple
	/// with buti() set, the cells from its start level to the last field are merged in one line;
	/// for others each level from depth - 2 upward is merged over the run of tuples that keep that
	/// level.
	/// </summary>
	private void MergeLabels(FieldList fields, List<ItemTuple> tuples, ItemTuple tuple, int index, int row, int column)
	{
		if (tuple.butc() == hbq.Blank)
		{
			return;
		}
		if (tuple.butb() >= fields.bcya() - 1)
		{
			return;
		}
		if (tuple.buti())
		{
			if (fields.bcxz() == FieldAxis.Row)
			{
				MergeRange(row, column + tuple.butb(), 1, fields.bcya() - tuple.butb());
				return;
			}
			MergeRange(row + tuple.butb(), column, fields.bcya() - tuple.butb(), 1);
			return;
		}
		// next only moves forward, so inner levels are resolved first and outer levels extend from
		// where inner runs stopped. For a row tuple at index 5 whose run at level 1 ends at index
		// 8, three rows are merged in that level's column and level 0 resumes scanning at 8.
		int next = index + 1;
		int level = tuple.butf() - 2;
		while (level >= tuple.butb())
		{
			bool found = false;
			for (; next < tuples.Count; next++)
			{
				ItemTuple other = tuples[next];
				if (other.butb() == level || !tuple.buta(other, level))
				{
					found = true;
					break;
				}
			}
			if (found || next >= tuples.Count)
			{
				if (next - index > 1)
				{
					if (fields.bcxz() == FieldAxis.Row)
					{
						MergeRange(row, column + level, next - index, 1);
					}
					else
					{
						MergeRange(row + level, column, 1, next - index);
					}
				}
				level--;
				// Reaching the end of the list closes every remaining level with the same span.
				if (next >= tuples.Count)
				{
					for (; level >= tuple.butb(); level--)
					{
						if (fields.bcxz() == FieldAxis.Row)
						{
							MergeRange(row, column + level, next - index, 1);
						}
						else
						{
							MergeRange(row + level, column, 1, next - index);
						}
					}
					return;
				}
			}
		}
	}

	/// <summary>
	/// Merged labels are centered both ways; mergeFlags selects which format parts bqnu applies.
	/// </summary>
	private void InitMergeStyle()
	{
		mergeStyle = new CellFormat(styles);
		mergeStyle.blkk(CellAlignment.Center);
		mergeStyle.blkj(CellAlignment.Center);
		mergeStyle.bllj(true);
		mergeFlags = new MemberFlags();
		mergeFlags.bwmt(true);
		mergeFlags.bwmu(true);
		mergeFlags.bwmx(true);
	}

	/// <summary>
	/// Merges the range and applies mergeStyle to the merged block.
	/// </summary>
	private void MergeRange(int row, int column, int rows, int columns)
	{
		grid.acjq(row, column, rows, columns, false, false);
		grid.acjx(row, column, rows, columns).bqnu(mergeStyle, mergeFlags, false);
	}

	/// <summary>
	/// Picks a number format for an item cell: the field's custom string aepk, then its format id
	/// aepj, then, when qff() is empty, the item's own format id through cache.woa (a non-empty
	/// string is parsed, otherwise the id is used), and finally qff() parsed. Dates that end up
	/// with no format get id 14.
	/// </summary>
	internal static CellFormat BuildCellStyle(CacheKey cache, FieldDefinition field, ItemValue item)
	{
		CellFormat format = new CellFormat(cache);
		int number = field.qdg.aepj;
		string custom = field.qdg.aepk;
		if (string.IsNullOrEmpty(custom))
		{
			if (number != 0)
			{
				format.blkw(number);
			}
			else if (string.Empty == field.qff())
			{
				custom = cache.woa(item.apzy().ahop);
				if (string.Empty == custom)
				{
					format.blkw(item.apzy().ahop);
				}
				else
				{
					ezc.avxw(custom, format);
				}
			}
			else
			{
				ezc.avxw(field.qff(), format);
			}
		}
		else
		{
			ezc.avxw(custom, format);
		}
		if (item.aqac() == app.DateTime && format.blls() == 0 && format.bllw().Equals(string.Empty))
		{
			format.blkw(14);
		}
		return format;
	}

	private void ApplyColumnHeaderStyles(int column, int fromLevel, int toLevel, int top)
	{
		for (int i = fromLevel; i < toLevel; i++)
		{
			CellFormat pending = GetPendingStyle(top + i, column);
			if (pending != null)
			{
				Cell cell = grid.acjx(top + i, column, false);
				SetCellStyle(cell, pending);
			}
		}
	}

	/// <summary>
	/// Writes the column labels. In the compact layout each column tuple fills one column down its
	/// levels; otherwise a fixed caption or one caption per data field goes in a single row.
	/// </summary>
	private void WriteColumnArea(int top, int left)
	{
		if (isCompact)
		{
			int count = colTuples.Count;
			if (count == 0)
			{
				// Without column tuples the header is styled over one column, or two when there is
				// more than one data field, matching WriteDataCells.
				int columns = ((dataFieldCount <= 1) ? 1 : 2);
				for (int i = 0; i < columns; i++)
				{
					ApplyColumnHeaderStyles(left + i, 0, colFieldCount, top);
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				ItemTuple tuple = colTuples[j];
				if (tuple.butb() > 0)
				{
					for (int k = 0; k < tuple.butb(); k++)
					{
						// Levels above the tuple's start repeat the label from the column to the
						// left for fields with qfc().
						if (sheet.alfo()[k].qfc() && left + j - 1 >= 0)
						{
							grid.acjx(top + k, left + j, false).akxd(grid.acjx(top + k, left + j - 1, false));
						}
					}
				}
				ApplyColumnHeaderStyles(left + j, 0, tuple.butb(), top);
				int level = tuple.butb();
				if (tuple.butj())
				{
					WriteColumnSubtotal(tuple, top, left, j, level);
				}
				else if (tuple.butk())
				{
					WriteGrandTotalLabel(tuple, top, left + j);
				}
				else
				{
					WriteColumnItems(tuple, top, left, j, level);
				}
				ApplyColumnHeaderStyles(left + j, tuple.butf(), colFieldCount, top);
				if (sheet.algv())
				{
					MergeLabels(sheet.alfo(), colTuples, tuple, j, top, left + j);
				}
			}
		}
		else if (dataFieldCount == 0)
		{
			Cell cell = grid.acjx(top, left, false);
			cell.akxh(StringTable.buhs(-1669483780));
			ApplyAreaStyle(cell);
		}
		else
		{
			for (int l = 0; l < dataFieldCount; l++)
			{
				Cell cell = grid.acjx(top, left + l, false);
				cell.akxh(sheet.alfr()[l].qes());
				ApplyAreaStyle(cell);
			}
		}
	}

	/// <summary>
	/// Resolves the data field for a cell: the row tuple's data field index, then the column
	/// tuple's, then the first data field; null when the table has no data fields.
	/// </summary>
	internal static FieldDefinition FindFieldForItem(PivotTableCore table, ItemTuple rowTuple, ItemTuple colTuple)
	{
		if (table.alfr() == null || table.alfr().bcya() == 0)
		{
			return null;
		}
		if (rowTuple != null && rowTuple.butl())
		{
			return table.alfr()[rowTuple.butm()];
		}
		if (colTuple != null && colTuple.butl())
		{
			return table.alfr()[colTuple.butm()];
		}
		return table.alfr()[0];
	}

	/// <summary>
	/// Same order as FindFieldForItem but returns positions: -1 without data fields, and 0 whenever
	/// there is only one, whatever the tuples carry.
	/// </summary>
	private int GetDataFieldIndex(ItemTuple rowTuple, ItemTuple colTuple)
	{
		if (sheet.alfr() == null || dataFieldCount == 0)
		{
			return -1;
		}
		if (dataFieldCount == 1)
		{
			return 0;
		}
		if (rowTuple != null && rowTuple.butl())
		{
			return rowTuple.butm();
		}
		if (colTuple != null && colTuple.butl())
		{
			return colTuple.butm();
		}
		return 0;
	}

	/// <summary>
	/// Writes a computed value and maps its kind to a Context2 code: Boolean to Str, Double to Char
	/// and Error to Point; strings are written as plain text. A null value or any other kind is
	/// written only into an already existing cell, so the method returns null and creates no cell
	/// when none exists.
	/// </summary>
	private Cell SetCellValue(int row, int column, IPdfValue value)
	{
		Context2 kind = Context2.ObjectUnits;
		object data = value;
		if (value != null)
		{
			data = value.njx();
			switch (value.odm())
			{
			case ValueKind.Boolean:
				kind = Context2.Str;
				break;
			case ValueKind.Double:
				kind = Context2.Char;
				break;
			case ValueKind.Error:
				kind = Context2.Point;
				break;
			case ValueKind.String:
			{
				Cell textCell = grid.acjx(row, column, false);
				textCell.akwz((string)value.njx());
				return textCell;
			}
			}
		}
		if (kind == Context2.ObjectUnits)
		{
			Cell existing = grid.ackn(row, column);
			if (existing != null)
			{
				existing.akwz(kind, data, true);
			}
			return existing;
		}
		Cell cell = grid.acjx(row, column, false);
		cell.akwz(kind, data, true);
		return cell;
	}

	/// <summary>
	/// Applies the table's display settings to a computed value. Errors are replaced when algk()
	/// holds: a fixed string in algn() gives dpa.aoii, an empty one kew.cccb, anything else that
	/// text. Null values are replaced when algh() holds, with numeric text in algj() becoming a dpa
	/// number. Strings with btxy() become kew.cccb.
	/// </summary>
	private IPdfValue ApplyDisplayRules(IPdfValue value)
	{
		switch (value.odm())
		{
		default:
			return value;
		case ValueKind.Error:
			if (!sheet.algk())
			{
				return value;
			}
			if (sheet.algn().Equals(StringTable.buhs(-1669470546)))
			{
				return dpa.aoii;
			}
			if (sheet.algn().Equals(string.Empty))
			{
				return kew.cccb;
			}
			return new TextValue(sheet.algn());
		case ValueKind.Null:
			if (!sheet.algh())
			{
				return value;
			}
			if (string.Empty.Equals(sheet.algj()))
			{
				return kew.cccb;
			}
			if (NameValidator.bqhp(sheet.algj()))
			{
				return new dpa(ColorFormatter.astb(sheet.algj()));
			}
			return new TextValue(sheet.algj());
		case ValueKind.String:
			if (!((TextValue)value).btxy())
			{
				return value;
			}
			return kew.cccb;
		}
	}

	/// <summary>
	/// Writes and styles the data cells of one data field, or only styles the whole area when
	/// dataIndex is -1. Called once per data field, it touches only cells whose data field index
	/// equals dataIndex, so columns of other data fields are left for their own pass.
	/// </summary>
	private void WriteDataCells(int dataIndex)
	{
		int count = rowTuples.Count;
		for (int i = 0; i < count; i++)
		{
			int row = sheet.alds + i;
			int left = sheet.aldt;
			Cell cell = null;
			ItemTuple tuple = rowTuples[i];
			bool visible = tuple.butb(sheet.alfp());
			if (dataIndex == -1)
			{
				int columns = colTuples.Count;
				for (int j = 0; j < columns; j++)
				{
					ApplyAreaStyle(row, left + j, null, null);
				}
			}
			else if (!visible)
			{
				int columns2 = colTuples.Count;
				for (int k = 0; k < columns2; k++)
				{
					ApplyAreaStyle(row, left + k, null, null);
				}
			}
			else
			{
				cell = null;
				int columns3 = colTuples.Count;
				if (columns3 == 0)
				{
					// Without column tuples the row still gets one or two styled cells, matching
					// the header width.
					int filler = ((dataFieldCount <= 1) ? 1 : 2);
					for (int l = 0; l < filler; l++)
					{
						ApplyAreaStyle(row, left + l, null, null);
					}
					continue;
				}
				for (int m = 0; m < columns3; m++)
				{
					ItemTuple colTuple = colTuples[m];
					int fieldIndex = GetDataFieldIndex(tuple, colTuple);
					if (fieldIndex != -1 && fieldIndex == dataIndex)
					{
						IPdfValue value = cellValues[i, m];
						FieldDefinition field = sheet.alfr()[fieldIndex];
						cell = SetCellValue(row, left + m, value);
						ApplyAreaStyle(row, left + m, cell, field);
					}
				}
			}
		}
	}

	/// <summary>
	/// Computes every value of one row tuple into cellValues. The row's records are filtered once
	/// from the source records and cached on the tuple in busx, then narrowed again per column
	/// tuple.
	/// </summary>
	private void ComputeRowValues(int rowIndex, ItemTuple tuple, List<SourceRecord> records, bool calculatedOnly)
	{
		if (!tuple.butb(sheet.alfp()))
		{
			return;
		}
		// calculatedOnly selects which of WriteData's two passes handles this tuple: the first
		// takes tuples with butd() true, the second all others.
		bool calculated = tuple.butd();
		if (calculatedOnly)
		{
			if (!calculated)
			{
				return;
			}
		}
		else if (calculated)
		{
			return;
		}
		if (records == null)
		{
			// When the primary axis is rows, the detail level is skipped while filtering because
			// it holds a data field index.
			records = FilterRecords(sourceRecords, tuple, primaryAxis == FieldAxis.Row, sheet.alfp());
			tuple.busx = records;
		}
		int count = colTuples.Count;
		for (int i = 0; i < count; i++)
		{
			ItemTuple colTuple = colTuples[i];
			FieldDefinition field = FindFieldForItem(sheet, tuple, colTuple);
			if (field != null)
			{
				List<SourceRecord> matching = FilterRecords(records, colTuple, primaryAxis == FieldAxis.Cloumn, sheet.alfo());
				IPdfValue value = ComputeValue(matching, field, rowIndex, i);
				value = ApplyDisplayRules(value);
				cellValues[rowIndex, i] = value;
			}
		}
	}

	/// <summary>
	/// Looks for the tuple with baseItem at basePosition that shares this tuple's other items,
	/// walking the list through an akx iterator started at index. A different prefix before
	/// basePosition ends the search with -1, as does a second base candidate when a match was
	/// already recorded. When basePosition is the last level the first same-depth tuple with
	/// baseItem is returned; otherwise all deeper levels must also match.
	/// </summary>
	private int FindBaseItemTuple(List<ItemTuple> tuples, int index, int basePosition, int baseItem)
	{
		int result = -1;
		ItemTuple tuple = tuples[index];
		akx iterator = new akx(tuples, true, index);
		while (iterator.tyy())
		{
			ItemTuple other = (ItemTuple)iterator.tyx();
			for (int i = 0; i < basePosition; i++)
			{
				if (other[i] != tuple[i])
				{
					return -1;
				}
			}
			if (other.butf() == tuple.butf())
			{
				if (other[basePosition] == baseItem)
				{
					result = iterator.tyw;
				}
				else if (result != -1)
				{
					return -1;
				}
				if (basePosition + 1 == tuple.butf())
				{
					if (result != -1)
					{
						return result;
					}
				}
				else
				{
					bool same = true;
					for (int j = basePosition + 1; j < tuple.butf(); j++)
					{
						if (other[j] != tuple[j])
						{
							same = false;
							break;
						}
					}
					if (same && other[basePosition] == baseItem)
					{
						return iterator.tyw;
					}
				}
			}
		}
		return -1;
	}

	/// <summary>
	/// Writes values as a share of a total. For percent of total the grand total is computed once
	/// before the loop.
	/// </summary>
	private void ApplyPercentOf(AggregateContext calc)
	{
		IPdfValue total = null;
		if (calc.bxsj.qft().red() == iyy.PercentOfTotal)
		{
			total = GetGrandTotal(calc.bxsp);
		}
		akx iterator = new akx(calc.bxsm, true, -1);
		while (iterator.tyy())
		{
			ItemTuple tuple = (ItemTuple)iterator.tyx();
			if (tuple.butc() == hbq.Blank || !tuple.butb(calc.bxsk))
			{
				FillTupleValues(null, calc, iterator.tyw, true);
				continue;
			}
			// With several data fields on the axis being walked, each tuple belongs to one data
			// field, so tuples of the other data fields are skipped.
			if (dataFieldCount > 1 && primaryAxis == calc.bxsk.bcxz())
			{
				int dataIndex = (tuple.butl() ? tuple.butm() : (-1));
				if (dataIndex != calc.bxsp)
				{
					continue;
				}
			}
			ApplyPercentOfTuple(calc, iterator.tyw, total);
		}
	}

	/// <summary>
	/// Reads the grand total from the bottom-right cell when both grand totals exist; with data
	/// fields on an axis those totals occupy the last dataFieldCount tuples. With 10 row tuples, 3
	/// data fields on rows and dataIndex 1 the row is 10 - 3 + 1 = 8. Without both totals the value
	/// is computed from all source records.
	/// </summary>
	private IPdfValue GetGrandTotal(int dataIndex)
	{
		FieldDefinition field = sheet.alfr()[dataIndex];
		IPdfValue result = null;
		if (sheet.algg() && sheet.algd())
		{
			int row = rowTuples.Count - 1;
			int column = colTuples.Count - 1;
			if (primaryAxis == FieldAxis.Cloumn)
			{
				column = colTuples.Count - dataFieldCount + dataIndex;
			}
			else if (primaryAxis == FieldAxis.Row)
			{
				row = rowTuples.Count - dataFieldCount + dataIndex;
			}
			result = cellValues[row, column];
		}
		else
		{
			result = ComputeValue(sourceRecords, field, -1, -1);
		}
		return result;
	}

	/// <summary>
	/// Chooses the total for one tuple: the grand total for percent of total, the total tuple's
	/// cell on the other axis when bxso is set, or a value recomputed from the tuple's cached
	/// records. It then combines each cell's value with that total through gzu.bigg.
	/// </summary>
	private void ApplyPercentOfTuple(AggregateContext calc, int index, IPdfValue grandTotal)
	{
		List<ItemTuple> tuples = calc.bxsm;
		List<ItemTuple> others = calc.bxsn;
		IPdfValue total = null;
		ItemTuple tuple = tuples[index];
		if (tuple.butc() == hbq.Blank || !tuple.butb(calc.bxsk))
		{
			FillTupleValues(null, calc, index, true);
			return;
		}
		if (calc.bxsj.qft().red() == iyy.PercentOfTotal)
		{
			total = grandTotal;
		}
		else if (calc.bxso)
		{
			// The tuple and the total tuple swap roles depending on which list is being walked;
			// with data fields on that axis the total tuple for data field bxsp is the one at
			// others.Count - dataFieldCount + bxsp.
			int row = (tuples == rowTuples) ? index : (others.Count - 1);
			int column = (tuples == rowTuples) ? (others.Count - 1) : index;
			if (dataFieldCount > 1 && primaryAxis == calc.bxsl.bcxz())
			{
				row = (tuples == rowTuples) ? index : (others.Count - dataFieldCount + calc.bxsp);
				column = (tuples == rowTuples) ? (others.Count - dataFieldCount + calc.bxsp) : index;
			}
			total = cellValues[row, column];
		}
		else
		{
			total = ComputeValue(tuple.busx, calc.bxsj, (tuples == rowTuples) ? index : (-1), (tuples == rowTuples) ? (-1) : index);
		}
		akx iterator = new akx(others, true, -1);
		while (iterator.tyy())
		{
			ItemTuple other = (ItemTuple)iterator.tyx();
			if (other.butc() != hbq.Blank && other.butb(calc.bxsl) && GetDataFieldIndex(tuple, other) == calc.bxsp)
			{
				int rowIndex = ((tuples == rowTuples) ? index : iterator.tyw);
				int columnIndex = ((tuples == rowTuples) ? iterator.tyw : index);
				IPdfValue value = cellValues[rowIndex, columnIndex];
				IPdfValue result;
				// A null cell value is written as 0 rather than combined with the total.
				if (value != null && value.odm() == ValueKind.Null)
				{
					result = jyw.catl(0);
				}
				else
				{
					gzu ratio = gzu.bigg();
					ratio.bign(value);
					ratio.bigp(total);
					result = ratio.odh(context);
				}
				int row = sheet.alds + rowIndex;
				int column = sheet.aldt + columnIndex;
				Cell cell = SetCellValue(row, column, result);
				ApplyAreaStyle(row, column, cell, calc.bxsj);
			}
		}
	}

	private void ApplyDifference(AggregateContext calc)
	{
		// For bz.Next the iterator is created with forward set to false and started at Count;
		// otherwise it starts at -1 going forward.
		bool forward = calc.bxsj.qft().reg() != bz.Next;
		int start = (forward ? (-1) : calc.bxsm.Count);
		akx iterator = new akx(calc.bxsm, forward, start);
		while (iterator.tyy())
		{
			ItemTuple tuple = (ItemTuple)iterator.tyx();
			if (!tuple.butb(calc.bxsk))
			{
				FillTupleValues(null, calc, iterator.tyw, true);
				continue;
			}
			if (dataFieldCount > 1 && primaryAxis == calc.bxsk.bcxz())
			{
				int dataIndex = (tuple.butl() ? tuple.butm() : (-1));
				if (dataIndex != calc.bxsp)
				{
					continue;
				}
			}
			ApplyDifferenceTuple(calc, iterator.tyw);
		}
	}

	/// <summary>
	/// Writes one tuple's difference or percent against its base item. Base fields not on the row
	/// or column axis produce TextValue.btxo everywhere, and grand totals or tuples shallower than
	/// the base field get kew.cccb.
	/// </summary>
	private void ApplyDifferenceTuple(AggregateContext calc, int index)
	{
		FieldDefinition dataField = calc.bxsj;
		FieldDefinition baseField = calc.bxsq;
		if (baseField.qdo != FieldAxis.Row && baseField.qdo != FieldAxis.Cloumn)
		{
			FillTupleValues(TextValue.btxo, calc, index, false);
			return;
		}
		ItemTuple tuple = calc.bxsm[index];
		if (!tuple.butb(calc.bxsk))
		{
			FillTupleValues(null, calc, index, false);
			return;
		}
		int basePosition = baseField.qep();
		int lastLevel = tuple.butf() - 1;
		if (tuple.butk() || lastLevel < basePosition)
		{
			FillTupleValues(kew.cccb, calc, index, false);
			return;
		}
		bz baseKind = dataField.qft().reg();
		int baseItem = dataField.qft().reh();
		bool isBaseItem = false;
		// The key joins the tuple's items with a fixed separator, replacing the base level by its
		// position for bz.Item or by -1 otherwise, so tuples that differ only at the base level
		// share a key. For items [2, 5, 1] with basePosition 1 and bz.Item the parts are 2, 1, 1.
		string key = StringTable.buhs(-1669521834);
		for (int i = 0; i < tuple.butf(); i++)
		{
			int item = tuple[i];
			if (basePosition == i)
			{
				if (baseKind == bz.Item)
				{
					if (baseItem == tuple[i])
					{
						isBaseItem = true;
					}
					item = i;
				}
				else
				{
					item = -1;
				}
			}
			key = key + item.ToString() + StringTable.buhs(-1669521834);
		}
		object cached = calc.bxsi[key];
		// The base tuple itself shows kew.cccb, or 1 for percent of where only cells that already
		// hold a value are written, and its index is cached for the key.
		if (isBaseItem)
		{
			IPdfValue baseValue = kew.cccb;
			bool onlyExisting = false;
			if (dataField.qft().red() == iyy.PercentOf)
			{
				baseValue = jyw.catl(1);
				onlyExisting = true;
			}
			FillTupleValues(baseValue, calc, index, onlyExisting);
			if (cached == null)
			{
				calc.bxsi[key] = index;
			}
			return;
		}
		int baseIndex = -1;
		// For bz.Item the base tuple is searched once per key and cached, including a miss as -1.
		if (cached == null)
		{
			if (baseKind == bz.Item)
			{
				baseIndex = FindBaseItemTuple(calc.bxsm, index, basePosition, baseItem);
				calc.bxsi[key] = baseIndex;
			}
		}
		else
		{
			baseIndex = (int)cached;
		}
		if (baseIndex == -1)
		{
			// Without a base tuple, bz.Item shows TextValue.btxo; other kinds show nothing for
			// difference from, and 1 or kew.cccb on existing values for the percent kinds.
			IPdfValue missing = kew.cccb;
			bool onlyExisting = false;
			switch (dataField.qft().red())
			{
			case iyy.DifferenceFrom:
				missing = ((baseKind == bz.Item) ? TextValue.btxo : null);
				break;
			case iyy.PercentOf:
				missing = jyw.catl(1);
				if (baseKind == bz.Item)
				{
					missing = TextValue.btxo;
				}
				else
				{
					onlyExisting = true;
				}
				break;
			case iyy.PercentOfDifferenceFrom:
				if (baseKind == bz.Item)
				{
					missing = TextValue.btxo;
				}
				else
				{
					onlyExisting = true;
				}
				break;
			}
			FillTupleValues(missing, calc, index, onlyExisting);
		}
		else
		{
			for (int j = 0; j < calc.bxsn.Count; j++)
			{
				ItemTuple other = calc.bxsn[j];
				if (!other.butb(calc.bxsl) || GetDataFieldIndex(tuple, other) != calc.bxsp)
				{
					continue;
				}
				// The base field's axis decides the orientation: for rows the tuple index selects
				// the row of cellValues, for columns it selects the column.
				IPdfValue current = ((baseField.qdo == FieldAxis.Row) ? cellValues[index, j] : cellValues[j, index]);
				IPdfValue baseValue = ((baseField.qdo == FieldAxis.Row) ? cellValues[baseIndex, j] : cellValues[j, baseIndex]);
				IPdfValue result = CombineValues(current, baseValue, dataField.qft().red());
				int row = sheet.alds + index;
				int column = sheet.aldt + j;
				if (baseField.qdo == FieldAxis.Cloumn)
				{
					row = sheet.alds + j;
					column = sheet.aldt + index;
				}
				Cell cell = SetCellValue(row, column, result);
				ApplyAreaStyle(row, column, cell, dataField);
			}
		}
		// For other base kinds the key is updated after use, so each tuple is compared with the
		// last tuple processed under the same key in iteration order.
		if (baseKind != bz.Item)
		{
			calc.bxsi[key] = index;
		}
	}

	/// <summary>
	/// Writes one value into every cell of tuple index that belongs to data field bxsp, choosing
	/// rows or columns from which list bxsn is. With onlyExisting, only cells whose cellValues
	/// entry is non-null and not Null are written. Every such cell is restyled, including those not
	/// written because value is null or the other tuple is hidden.
	/// </summary>
	private void FillTupleValues(IPdfValue value, AggregateContext calc, int index, bool onlyExisting)
	{
		ItemTuple tuple = calc.bxsm[index];
		for (int i = 0; i < calc.bxsn.Count; i++)
		{
			ItemTuple other = calc.bxsn[i];
			if (GetDataFieldIndex(tuple, other) != calc.bxsp)
			{
				continue;
			}
			int row = sheet.alds + index;
			int column = sheet.aldt + i;
			if (calc.bxsn == rowTuples)
			{
				row = sheet.alds + i;
				column = sheet.aldt + index;
			}
			Cell cell = null;
			if (other.butb(calc.bxsl) && value != null)
			{
				if (onlyExisting)
				{
					IPdfValue existing = cellValues[row - sheet.alds, column - sheet.aldt];
					if (existing != null && existing.odm() != ValueKind.Null)
					{
						cell = SetCellValue(row, column, value);
					}
				}
				else
				{
					cell = SetCellValue(row, column, value);
				}
			}
			ApplyAreaStyle(row, column, cell, calc.bxsj);
		}
	}

	/// <summary>
	/// Difference from combines the two values with gzu.bigj; percent of uses gzu.bigg; percent of
	/// difference feeds the bigj result and the base into bigg. A missing current value gives
	/// TextValue.btxq and a missing base gives kew.cccb for both percent kinds.
	/// </summary>
	private IPdfValue CombineValues(IPdfValue current, IPdfValue baseValue, iyy calculation)
	{
		switch (calculation)
		{
		case iyy.DifferenceFrom:
		{
			gzu difference = gzu.bigj();
			difference.bign(current);
			difference.bigp(baseValue);
			return difference.odh(context);
		}
		case iyy.PercentOf:
		{
			if (current == null || current.odm() == ValueKind.Null)
			{
				return TextValue.btxq;
			}
			if (baseValue == null || baseValue.odm() == ValueKind.Null)
			{
				return kew.cccb;
			}
			gzu ratio = gzu.bigg();
			ratio.bign(current);
			ratio.bigp(baseValue);
			return ratio.odh(context);
		}
		case iyy.PercentOfDifferenceFrom:
		{
			if (current == null || current.odm() == ValueKind.Null)
			{
				return TextValue.btxq;
			}
			if (baseValue == null || baseValue.odm() == ValueKind.Null)
			{
				return kew.cccb;
			}
			gzu ratio = gzu.bigg();
			gzu difference = gzu.bigj();
			difference.bign(current);
			difference.bigp(baseValue);
			ratio.bign(difference);
			ratio.bigp(baseValue);
			return ratio.odh(context);
		}
		default:
			return current;
		}
	}

	/// <summary>
	/// For percent of running total a first pass runs the accumulation without writing, so each
	/// key's accumulator ends holding its total; those totals are kept and the cache is reset
	/// before the writing pass divides each running value by them.
	/// </summary>
	private void ApplyRunningTotal(AggregateContext calc)
	{
		List<ItemTuple> tuples = calc.bxsm;
		Hashtable totals = null;
		int start = -1;
		akx iterator;
		if (calc.bxsj.qft().red() == iyy.PercentOfRunningTotal)
		{
			iterator = new akx(tuples, true, start);
			while (iterator.tyy())
			{
				ItemTuple tuple = (ItemTuple)iterator.tyx();
				if (!tuple.butb(calc.bxsk))
				{
					continue;
				}
				if (dataFieldCount > 1)
				{
					int dataIndex = (tuple.butl() ? tuple.butm() : (-1));
					if (dataIndex != calc.bxsp)
					{
						continue;
					}
				}
				ApplyRunningTotalTuple(calc, iterator.tyw, false, null);
			}
			totals = calc.bxsi;
			calc.bxsi = new Hashtable();
		}
		iterator = new akx(tuples, true, start);
		while (iterator.tyy())
		{
			ItemTuple tuple2 = (ItemTuple)iterator.tyx();
			if (!tuple2.butb(calc.bxsk))
			{
				FillTupleValues(null, calc, iterator.tyw, true);
				continue;
			}
			if (dataFieldCount > 1)
			{
				int dataIndex2 = (tuple2.butl() ? tuple2.butm() : (-1));
				if (dataIndex2 != calc.bxsp)
				{
					continue;
				}
			}
			ApplyRunningTotalTuple(calc, iterator.tyw, true, totals);
		}
	}

	/// <summary>
	/// Ranks every tuple of the walked list, one tuple at a time.
	/// </summary>
	private void ApplyRank(AggregateContext calc)
	{
		akx iterator = new akx(calc.bxsm, true, -1);
		while (iterator.tyy())
		{
			ApplyRankTuple(calc, iterator.tyw);
		}
	}

	/// <summary>
	/// Ranks the cells of one tuple across the other axis. Cells are grouped by a key in which the
	/// base level and the intermediate levels after it are replaced by a fixed marker, while
	/// earlier levels and the last level keep their items. Inside a group a SortedList keyed by
	/// value collects the positions holding each value.
	/// </summary>
	private void ApplyRankTuple(AggregateContext calc, int index)
	{
		ItemTuple tuple = calc.bxsm[index];
		FieldDefinition baseField = calc.bxsq;
		if (baseField.qdo != FieldAxis.Row && baseField.qdo != FieldAxis.Cloumn)
		{
			FillTupleValues(TextValue.btxo, calc, index, false);
			return;
		}
		if (tuple.butc() == hbq.Blank || !tuple.butb(calc.bxsk))
		{
			FillTupleValues(null, calc, index, false);
			return;
		}
		Hashtable groups = new Hashtable();
		akx iterator = new akx(calc.bxsn, true, -1);
		while (iterator.tyy())
		{
			ItemTuple other = (ItemTuple)iterator.tyx();
			int basePosition = baseField.qep();
			int lastLevel = other.butf() - 1;
			if (GetDataFieldIndex(other, null) != calc.bxsp)
			{
				continue;
			}
			// Blank, grand total, hidden and too-shallow tuples are only styled and take no part
			// in the ranking.
			if (other.butc() == hbq.Blank || other.butk() || lastLevel < basePosition || !other.butb(calc.bxsl))
			{
				int skippedRow = ((calc.bxsn == rowTuples) ? iterator.tyw : index);
				int skippedColumn = ((calc.bxsn == rowTuples) ? index : iterator.tyw);
				ApplyAreaStyle(sheet.alds + skippedRow, sheet.aldt + skippedColumn, null, calc.bxsj);
				continue;
			}
			string key = StringTable.buhs(-1669521834);
			int levels = other.butf();
			for (int i = 0; i < levels; i++)
			{
				if (i == levels - 1)
				{
					if (i == basePosition)
					{
						key += StringTable.buhs(-1669826354);
					}
					else
					{
						key = key + other[i].ToString() + StringTable.buhs(-1669521834);
					}
				}
				else if (i < basePosition)
				{
					key = key + other[i].ToString() + StringTable.buhs(-1669521834);
				}
				else
				{
					key += StringTable.buhs(-1669826354);
				}
			}
			SortedList group = groups[key] as SortedList;
			if (group == null)
			{
				group = new SortedList();
				groups[key] = group;
			}
			int rowIndex = ((calc.bxsn == rowTuples) ? iterator.tyw : index);
			int columnIndex = ((calc.bxsn == rowTuples) ? index : iterator.tyw);
			IPdfValue value = cellValues[rowIndex, columnIndex];
			// Only double values are ranked; other cells are restyled as they are.
			if (value.odm() == ValueKind.Double)
			{
				double number = (double)value.njx();
				MatchSet positions = group[number] as MatchSet;
				if (positions == null)
				{
					positions = new MatchSet();
					group[number] = positions;
				}
				positions.uit(iterator.tyw);
			}
			else
			{
				int row = sheet.alds + rowIndex;
				int column = sheet.aldt + columnIndex;
				Cell cell = grid[row, column];
				ApplyAreaStyle(row, column, cell, calc.bxsj);
			}
		}
		foreach (SortedList group in groups.Values)
		{
			// Ranks increase through the sorted values, so equal values get consecutive ranks in
			// position order. Ascending values 5, 3, 5 rank as 3 gives 1 and the two 5s give 2 and
			// 3; descending starts at count + 1 = 4 and counts down, giving 3 for the 3 and 2 and
			// 1 for the 5s.
			int rank = 0;
			if (calc.bxsj.qft().red() == iyy.RankDescending)
			{
				foreach (MatchSet positions in group.Values)
				{
					rank += positions.uis();
				}
				rank++;
			}
			foreach (MatchSet positions in group.Values)
			{
				for (int j = 0; j < positions.uis(); j++)
				{
					if (calc.bxsj.qft().red() == iyy.RankAscending)
					{
						rank++;
					}
					else
					{
						rank--;
					}
					int position = positions[j];
					int rowIndex = ((calc.bxsn == rowTuples) ? position : index);
					int columnIndex = ((calc.bxsn == rowTuples) ? index : position);
					int row = sheet.alds + rowIndex;
					int column = sheet.aldt + columnIndex;
					Cell cell = grid[row, column];
					cell.akxh(rank);
					ApplyAreaStyle(row, column, cell, calc.bxsj);
				}
			}
		}
	}

	/// <summary>
	/// Accumulates one tuple into the running totals of its key and, when write is set, writes the
	/// results. The key replaces the base level with a fixed marker, so tuples that differ only in
	/// the base field share one accumulator array with a slot per tuple of the other axis.
	/// </summary>
	private void ApplyRunningTotalTuple(AggregateContext calc, int index, bool write, Hashtable totals)
	{
		FieldDefinition baseField = calc.bxsq;
		if (baseField.qdo != FieldAxis.Row && baseField.qdo != FieldAxis.Cloumn)
		{
			if (write)
			{
				FillTupleValues(TextValue.btxo, calc, index, false);
			}
			return;
		}
		ItemTuple tuple = calc.bxsm[index];
		if (tuple.butc() == hbq.Blank || !tuple.butb(calc.bxsk))
		{
			if (write)
			{
				FillTupleValues(null, calc, index, false);
			}
			return;
		}
		int basePosition = baseField.qep();
		int lastLevel = tuple.butf() - 1;
		if (tuple.butk() || lastLevel < basePosition)
		{
			if (write)
			{
				FillTupleValues(null, calc, index, false);
			}
			return;
		}
		string key = StringTable.buhs(-1669521834);
		int levels = tuple.butf();
		for (int i = 0; i < levels; i++)
		{
			if (i == basePosition)
			{
				key += StringTable.buhs(-1669826354);
			}
			else
			{
				key = key + tuple[i].ToString() + StringTable.buhs(-1669521834);
			}
		}
		IPdfValue[] running = calc.bxsi[key] as IPdfValue[];
		if (running == null)
		{
			running = new IPdfValue[calc.bxsn.Count];
			calc.bxsi[key] = running;
		}
		for (int j = 0; j < calc.bxsn.Count; j++)
		{
			ItemTuple other = calc.bxsn[j];
			IPdfValue value = null;
			if (other.butb(calc.bxsl))
			{
				IPdfValue current = ((calc.bxsm == rowTuples) ? cellValues[index, j] : cellValues[j, index]);
				IPdfValue previous = running[j];
				// A null value carries the previous running total forward; otherwise the two are
				// combined through gzu.bigf. Values 10, null, 5 under one key give 10, 10, 15.
				if (current == null || current.odm() == ValueKind.Null)
				{
					value = previous;
				}
				else
				{
					gzu sum = gzu.bigf();
					sum.bign(current);
					sum.bigp(previous);
					value = sum.odh(context);
				}
				// A null result is written as 0 but not stored, so the slot keeps its last real
				// total.
				if (value == null || value.odm() == ValueKind.Null)
				{
					value = jyw.catl(0);
				}
				else
				{
					running[j] = value;
				}
			}
			if (!write)
			{
				continue;
			}
			if (calc.bxsj.qft().red() == iyy.PercentOfRunningTotal)
			{
				// Reads the total that the first pass of ApplyRunningTotal left for this key and
				// slot; a null total leaves the cell empty.
				IPdfValue total = ((IPdfValue[])totals[key])[j];
				if (total == null || total.odm() == ValueKind.Null)
				{
					value = null;
				}
				else
				{
					gzu ratio = gzu.bigg();
					ratio.bign(value);
					ratio.bigp(total);
					value = ratio.odh(context);
				}
			}
			int row = sheet.alds + ((calc.bxsm == rowTuples) ? index : j);
			int column = sheet.aldt + ((calc.bxsm == rowTuples) ? j : index);
			Cell cell = SetCellValue(row, column, value);
			ApplyAreaStyle(row, column, cell, calc.bxsj);
		}
	}

	/// <summary>
	/// Writes index values for one data field: each cell combines its value and the grand total
	/// through gzu.bigk, the row and column totals through another bigk, and the two results
	/// through gzu.bigg. Grand total rows and columns show 1, and hidden rows are cleared.
	/// </summary>
	private void ApplyIndex(AggregateContext calc)
	{
		FieldDefinition field = sheet.alfr()[calc.bxsp];
		IPdfValue[] rowTotals = GetRowTotals(calc.bxsp);
		IPdfValue[] columnTotals = GetColumnTotals(calc.bxsp);
		IPdfValue grandTotal = GetGrandTotal(calc.bxsp);
		sheet.alfo();
		for (int i = 0; i < rowTuples.Count; i++)
		{
			ItemTuple tuple = rowTuples[i];
			if (!tuple.butb(sheet.alfp()))
			{
				FillTupleValues(null, calc, i, true);
				continue;
			}
			if (tuple.butk())
			{
				FillTupleValues(jyw.catl(1), calc, i, true);
				continue;
			}
			for (int j = 0; j < colTuples.Count; j++)
			{
				ItemTuple colTuple = colTuples[j];
				if (GetDataFieldIndex(tuple, colTuple) != calc.bxsp)
				{
					continue;
				}
				IPdfValue result = null;
				if (colTuple.butb(sheet.alfo()))
				{
					IPdfValue value = cellValues[i, j];
					if (value == null)
					{
						result = null;
					}
					else if (colTuple != null && colTuple.butk())
					{
						result = jyw.catl(1);
					}
					else
					{
						gzu ratio = gzu.bigg();
						gzu numerator = gzu.bigk();
						gzu denominator = gzu.bigk();
						ratio.bign(numerator);
						ratio.bigp(denominator);
						numerator.bign(value);
						numerator.bigp(grandTotal);
						denominator.bign(rowTotals[i]);
						denominator.bigp(columnTotals[j]);
						result = ratio.odh(context);
					}
				}
				int row = sheet.alds + i;
				int column = sheet.aldt + j;
				Cell cell = SetCellValue(row, column, result);
				ApplyAreaStyle(row, column, cell, field);
			}
		}
	}

	/// <summary>
	/// Reads row totals from the column-total tuple when sheet.algd() is set; with data fields on
	/// columns that column is Count - 1 - dataFieldCount + 1 + dataIndex, so 8 column tuples, 2
	/// data fields and index 0 give column 6. Otherwise each total is recomputed from the row's
	/// cached records.
	/// </summary>
	private IPdfValue[] GetRowTotals(int dataIndex)
	{
		List<ItemTuple> tuples = rowTuples;
		IPdfValue[] totals = new IPdfValue[tuples.Count];
		if (sheet.algd())
		{
			int column = colTuples.Count - 1;
			if (primaryAxis == FieldAxis.Cloumn)
			{
				column = column - dataFieldCount + 1 + dataIndex;
			}
			for (int i = 0; i < totals.Length; i++)
			{
				totals[i] = cellValues[i, column];
			}
			return totals;
		}
		for (int j = 0; j < tuples.Count; j++)
		{
			ItemTuple tuple = tuples[j];
			totals[j] = ComputeValue(tuple.busx, sheet.alfr()[dataIndex], j, -1);
		}
		return totals;
	}

	/// <summary>
	/// Same as GetRowTotals for columns, reading the grand total row when sheet.algg() is set.
	/// </summary>
	private IPdfValue[] GetColumnTotals(int dataIndex)
	{
		List<ItemTuple> tuples = colTuples;
		IPdfValue[] totals = new IPdfValue[tuples.Count];
		if (sheet.algg())
		{
			int row = rowTuples.Count - 1;
			if (primaryAxis == FieldAxis.Row)
			{
				row = row - dataFieldCount + 1 + dataIndex;
			}
			for (int i = 0; i < totals.Length; i++)
			{
				totals[i] = cellValues[row, i];
			}
			return totals;
		}
		for (int j = 0; j < tuples.Count; j++)
		{
			ItemTuple tuple = tuples[j];
			totals[j] = ComputeValue(tuple.busx, sheet.alfr()[dataIndex], -1, j);
		}
		return totals;
	}

	/// <summary>
	/// Writes percent of parent row or column. The parent is the level above the tuple's last one,
	/// or one level higher again when several data fields exist and that level is the data field: a
	/// depth-3 tuple uses level 1, or level 0 in that case.
	/// </summary>
	private void ApplyParentPercent(AggregateContext calc)
	{
		akx iterator = new akx(calc.bxsm, true, -1);
		while (iterator.tyy())
		{
			ItemTuple tuple = (ItemTuple)iterator.tyx();
			if (tuple.butc() != hbq.Blank && tuple.butb(calc.bxsk))
			{
				if (dataFieldCount > 1 && primaryAxis == calc.bxsk.bcxz() && (tuple.butl() ? tuple.butm() : (-1)) != calc.bxsp)
				{
					continue;
				}
				int parentLevel = tuple.butf() - 2;
				if (dataFieldCount > 1 && calc.bxsk[parentLevel + 1].qen())
				{
					parentLevel--;
				}
				ApplyParentPercentTuple(calc, iterator.tyw, parentLevel);
			}
			else
			{
				FillTupleValues(null, calc, iterator.tyw, true);
			}
		}
	}

	/// <summary>
	/// Builds the parent totals for one tuple, one per tuple of the other axis. Depth-1 tuples or
	/// parentLevel -1 use the grand totals; parent fields with qet() have their totals recomputed
	/// from the records of this tuple and the following siblings that keep the same items up to
	/// parentLevel; otherwise the parent's subtotal cells are read.
	/// </summary>
	private IPdfValue[] GetParentTotals(AggregateContext calc, int index, int parentLevel)
	{
		List<ItemTuple> tuples = calc.bxsm;
		ItemTuple tuple = tuples[index];
		List<ItemTuple> others = calc.bxsn;
		IPdfValue[] totals = new IPdfValue[others.Count];
		if (tuple.butf() == 1 || parentLevel == -1)
		{
			if (calc.bxso)
			{
				for (int i = 0; i < totals.Length; i++)
				{
					int totalIndex = tuples.Count - 1;
					if (primaryAxis == calc.bxsk.bcxz())
					{
						totalIndex = tuples.Count - dataFieldCount + calc.bxsp;
					}
					int row = totalIndex;
					int column = i;
					if (calc.bxsk.bcxz() == FieldAxis.Cloumn)
					{
						row = i;
						column = totalIndex;
					}
					totals[i] = cellValues[row, column];
				}
			}
			else
			{
				for (int j = 0; j < others.Count; j++)
				{
					ItemTuple other = others[j];
					totals[j] = ComputeValue(other.busx, calc.bxsj, (calc.bxsk.bcxz() == FieldAxis.Row) ? (-1) : j, (calc.bxsk.bcxz() == FieldAxis.Row) ? j : (-1));
				}
			}
		}
		else if (calc.bxsk[parentLevel].qet())
		{
			List<SourceRecord> records = new List<SourceRecord>();
			for (int k = index; k < tuples.Count; k++)
			{
				ItemTuple sibling = tuples[k];
				if (sibling != tuple && !sibling.buta(tuple, parentLevel))
				{
					break;
				}
				// Only siblings with butd() contribute records, so subtotal tuples do not add
				// their records twice.
				if (!sibling.butd())
				{
					continue;
				}
				foreach (SourceRecord record in sibling.busx)
				{
					records.Add(record);
				}
			}
			for (int l = 0; l < others.Count; l++)
			{
				ItemTuple other2 = others[l];
				List<SourceRecord> matching = FilterRecords(records, other2, primaryAxis == calc.bxsk.bcxz(), calc.bxsl);
				totals[l] = ComputeValue(matching, calc.bxsj, (calc.bxsk.bcxz() == FieldAxis.Row) ? (-1) : l, (calc.bxsk.bcxz() == FieldAxis.Row) ? l : (-1));
			}
		}
		else
		{
			int parentIndex = tuples.Count - 1;
			// With qgb() on the parent field its subtotal is this tuple or the one just before it;
			// otherwise it is the first later tuple with buti() at depth parentLevel + 1,
			// defaulting to the last tuple.
			if (calc.bxsk[parentLevel].qgb())
			{
				if (parentLevel == tuple.butf() - 1)
				{
					parentIndex = index;
				}
				else
				{
					parentIndex = index - 1;
				}
			}
			else
			{
				for (int m = index + 1; m < tuples.Count; m++)
				{
					ItemTuple candidate = tuples[m];
					if (candidate.buti() && candidate.butf() == parentLevel + 1)
					{
						parentIndex = m;
						break;
					}
				}
			}
			for (int n = 0; n < totals.Length; n++)
			{
				int row = ((calc.bxsk.bcxz() == FieldAxis.Row) ? parentIndex : n);
				int column = ((calc.bxsk.bcxz() == FieldAxis.Row) ? n : parentIndex);
				totals[n] = cellValues[row, column];
			}
		}
		return totals;
	}

	/// <summary>
	/// Divides each cell of one tuple by its parent total. Totals are cached in calc.bxsi under the
	/// items up to parentLevel, so siblings compute them once. A null total leaves the cell empty,
	/// a null value gives 0, and for percent of parent a tuple that is itself at the parent level
	/// gives 1.
	/// </summary>
	private void ApplyParentPercentTuple(AggregateContext calc, int index, int parentLevel)
	{
		List<ItemTuple> tuples = calc.bxsm;
		ItemTuple tuple = tuples[index];
		string key = StringTable.buhs(-1669521834);
		for (int i = 0; i <= parentLevel; i++)
		{
			key = key + tuple[i].ToString() + StringTable.buhs(-1669521834);
		}
		IPdfValue[] totals = calc.bxsi[key] as IPdfValue[];
		if (totals == null)
		{
			totals = GetParentTotals(calc, index, parentLevel);
			calc.bxsi[key] = totals;
		}
		akx iterator = new akx(calc.bxsn, true, -1);
		while (iterator.tyy())
		{
			ItemTuple other = (ItemTuple)iterator.tyx();
			if (GetDataFieldIndex(tuple, other) != calc.bxsp)
			{
				continue;
			}
			IPdfValue result = null;
			int rowIndex = ((tuples == rowTuples) ? index : iterator.tyw);
			int columnIndex = ((tuples == rowTuples) ? iterator.tyw : index);
			if (other.butc() != hbq.Blank && other.butb(calc.bxsl))
			{
				IPdfValue value = cellValues[rowIndex, columnIndex];
				IPdfValue total = totals[iterator.tyw];
				if (total == null || total.odm() == ValueKind.Null)
				{
					result = null;
				}
				else if (value == null || value.odm() == ValueKind.Null)
				{
					result = jyw.catl(0);
				}
				else if (parentLevel == tuple.butf() - 1 && calc.bxsj.qft().red() == iyy.PercentOfParent)
				{
					result = jyw.catl(1);
				}
				else
				{
					gzu ratio = gzu.bigg();
					ratio.bign(value);
					ratio.bigp(total);
					result = ratio.odh(context);
				}
			}
			int row = sheet.alds + rowIndex;
			int column = sheet.aldt + columnIndex;
			Cell cell = SetCellValue(row, column, result);
			ApplyAreaStyle(row, column, cell, calc.bxsj);
		}
	}

	/// <summary>
	/// Writes percent of a chosen parent field. When that field lies on neither axis every visible
	/// row shows TextValue.btxo. Otherwise tuples at the base field's level show 1, deeper tuples
	/// are divided by their ancestor at that level, and grand totals, shallower or hidden tuples
	/// are cleared.
	/// </summary>
	private void ApplyParentFieldPercent(AggregateContext calc)
	{
		if (calc.bxsq.qdo != FieldAxis.Row && calc.bxsq.qdo != FieldAxis.Cloumn)
		{
			for (int i = 0; i < rowTuples.Count; i++)
			{
				ItemTuple tuple = rowTuples[i];
				if (tuple.butc() == hbq.Blank || !tuple.butb(sheet.alfp()))
				{
					FillTupleValues(null, calc, i, false);
				}
				else
				{
					FillTupleValues(TextValue.btxo, calc, i, false);
				}
			}
			return;
		}
		List<ItemTuple> tuples = calc.bxsm;
		_ = calc.bxsn;
		int basePosition = calc.bxsq.qep();
		akx iterator = new akx(tuples, true, -1);
		while (iterator.tyy())
		{
			ItemTuple tuple2 = (ItemTuple)iterator.tyx();
			if (tuple2.butc() == hbq.Blank)
			{
				FillTupleValues(null, calc, iterator.tyw, true);
			}
			else if (GetDataFieldIndex(tuple2, null) == calc.bxsp)
			{
				if (tuple2.butc() == hbq.GrandTotal || tuple2.butf() - 1 < basePosition || !tuple2.butb(calc.bxsk))
				{
					FillTupleValues(null, calc, iterator.tyw, true);
				}
				else if (tuple2.butf() - 1 == basePosition)
				{
					FillTupleValues(jyw.catl(1), calc, iterator.tyw, true);
				}
				else
				{
					ApplyParentPercentTuple(calc, iterator.tyw, basePosition);
				}
			}
		}
	}

	/// <summary>
	/// Evaluates item index of the calculated item being computed. It gathers records from the
	/// current state whose value matches any of the item's entries, or whose entry refers to an
	/// item that is itself calculated.
	/// </summary>
	internal IPdfValue EvaluateCalculatedItem(int index, EvalContext evalContext)
	{
		hic item = renderState.awsa.brud[index];
		List<SourceRecord> records = new List<SourceRecord>();
		List<SourceRecord> source = renderState.awrz;
		jbv entry = null;
		for (int i = 0; i < source.Count; i++)
		{
			SourceRecord record = source[i];
			bool matched = false;
			alz entries = item.bjqb();
			int count = entries.Count;
			for (int j = 0; j < count; j++)
			{
				entry = entries[j];
				if ((ushort)record.aahb[entry.bvce].affa() == entry.bvcf)
				{
					matched = true;
					break;
				}
				FieldDefinition field = sheet.alft()[entry.bvce];
				if (entry.bvcf < field.qdv().vzv() && field.qdv()[entry.bvcf].apzt())
				{
					matched = true;
					break;
				}
			}
			if (matched)
			{
				records.Add(record);
			}
		}
		// entry still holds the last entry examined in the loop above. When the current tuple has
		// a different item at that entry's field, the tuple is cloned with the entry's item in
		// place and the value is computed for that modified tuple instead; awsd 2 means the column
		// tuple is the one replaced.
		if (renderState.awsc != -1 && renderState.awsb != -1 && entry != null)
		{
			int position = fieldPositions[entry.bvce];
			if (renderState.awsd == 2)
			{
				ItemTuple colTuple = colTuples[renderState.awsc];
				if (colTuple[position] != entry.bvcf)
				{
					ItemTuple changed = colTuple.buta();
					changed[position] = entry.bvcf;
					ItemTuple rowTuple = rowTuples[renderState.awsb];
					return ComputeValue(records, renderState.awse, renderState.awsb, -1, rowTuple, changed);
				}
			}
			else
			{
				ItemTuple rowTuple2 = rowTuples[renderState.awsb];
				if (rowTuple2[position] != entry.bvcf)
				{
					ItemTuple changed2 = rowTuple2.buta();
					changed2[position] = entry.bvcf;
					ItemTuple colTuple2 = colTuples[renderState.awsc];
					return ComputeValue(records, renderState.awse, -1, renderState.awsc, changed2, colTuple2);
				}
			}
		}
		int valueCount = 0;
		bool flag = false;
		// Otherwise the matching records are summed through vp.pfz and fn.kub with
		// PivotFunction.Sum.
		ArrayList values = vp.pfz(records, false, renderState.awse, sourceFieldFlags, PivotFunction.Sum, sheet.alde, out valueCount, out flag);
		return fn.kub(PivotFunction.Sum, valueCount, values, flag);
	}

	/// <summary>
	/// Installs this renderer in the evaluation context and replaces renderState with the records,
	/// tuple positions, field and item of the evaluation about to run. The previous state is
	/// returned so the caller can restore it, which lets evaluations nest.
	/// </summary>
	private RenderState PushRenderState(int rowIndex, int colIndex, FieldDefinition field, ioa item, List<SourceRecord> records, int axis)
	{
		context.bbza.yrp = this;
		RenderState previous = renderState;
		renderState = new RenderState();
		renderState.awrz = records;
		renderState.awsa = item;
		renderState.awsb = rowIndex;
		renderState.awsc = colIndex;
		renderState.awse = field;
		renderState.awsd = axis;
		return previous;
	}

	private void AddTuple(int[] keys, List<SourceRecord> records)
	{
		currentTuples.Add(new ItemTuple(keys, true, records));
	}

	/// <summary>
	/// Flattens both trees into tuple lists and sizes cellValues from their counts. Keys hold four
	/// header slots followed by one slot per field, with unset levels at 32767.
	/// </summary>
	private void BuildTuples(EvalContext evalContext)
	{
		List<ItemTuple> list;
		bool hasDataField = false;
		if (rowFieldCount > 0)
		{
			int[] keys = new int[4 + rowFieldCount];
			for (int i = 0; i < rowFieldCount; i++)
			{
				if (sheet.alfp()[i].qen())
				{
					hasDataField = true;
				}
				keys[4 + i] = 32767;
			}
			if (primaryAxis == FieldAxis.Row)
			{
				// Tuples on the primary axis carry bit 4096 in keys[3].
				keys[3] |= 4096;
			}
			list = new List<ItemTuple>();
			currentTuples = list;
			// The same list is stored on the sheet, so the static helpers and LayoutCells see the
			// tuples built here.
			sheet.aldl = list;
			rowTuples = currentTuples;
			sheet.alfp().bcyd();
			BuildAxisTuples(rowRoot, sheet.alfp(), keys, 0, hasDataField, evalContext);
		}
		else
		{
			currentTuples = list = new List<ItemTuple>();
			sheet.aldl = list;
			rowTuples = currentTuples;
			if (sheet.alfo().bcya() > 0 || sheet.alfr().bcya() > 0)
			{
				// Without row fields but with other fields, a single tuple with four zero keys
				// stands for all source records.
				sheet.aldl.Add(new ItemTuple(new int[4], false, sourceRecords));
			}
		}
		hasDataField = false;
		if (colFieldCount > 0)
		{
			int[] keys2 = new int[4 + colFieldCount];
			for (int j = 0; j < colFieldCount; j++)
			{
				if (sheet.alfo()[j].qen())
				{
					hasDataField = true;
				}
				keys2[4 + j] = 32767;
			}
			if (primaryAxis == FieldAxis.Cloumn)
			{
				keys2[3] |= 4096;
			}
			currentTuples = list = new List<ItemTuple>();
			sheet.aldm = list;
			colTuples = currentTuples;
			sheet.alfo().bcyd();
			BuildAxisTuples(colRoot, sheet.alfo(), keys2, 0, hasDataField, evalContext);
		}
		else
		{
			currentTuples = list = new List<ItemTuple>();
			sheet.aldm = list;
			colTuples = currentTuples;
			if (sheet.alfp().bcya() > 0 || sheet.alfr().bcya() > 0)
			{
				sheet.aldm.Add(new ItemTuple(new int[4], false, sourceRecords));
			}
		}
		// Allocated last, because both counts are known only now; a table with no tuples on one
		// axis gets a zero-size dimension.
		cellValues = new IPdfValue[rowTuples.Count, colTuples.Count];
	}

	/// <summary>
	/// Removes merged regions that overlap the new bounds or the bounds captured at construction; i
	/// is stepped back after each removal so the next region is not skipped.
	/// </summary>
	private void RemoveMergedAreas()
	{
		bwq merged = grid.acjl;
		CellAreaBounds tableArea = CellAreaBounds.avcj(sheet.aldn, sheet.aldp, sheet.aldo, sheet.aldq);
		CellAreaBounds previousArea = fullRange;
		if (merged == null)
		{
			return;
		}
		for (int i = 0; i < merged.Count; i++)
		{
			CellAreaBounds area = merged[i];
			if (mu.mwx(area, tableArea) != null)
			{
				merged.RemoveAt(i);
				i--;
			}
			else if (mu.mwx(area, previousArea) != null)
			{
				merged.RemoveAt(i);
				i--;
			}
		}
	}

	/// <summary>
	/// Sets the table bounds on the sheet from the layout kind and field counts: aldo is the bottom
	/// row, aldq the right column, alds the first data row, aldt the first data column and aldr the
	/// header row. An empty table gets a fixed placeholder size that depends on options.boyy().
	/// </summary>
	internal void LayoutCells()
	{
		int top = sheet.aldn;
		int left = sheet.aldp;
		if (isEmpty)
		{
			if (!options.boyy())
			{
				sheet.aldo = top + 13;
				sheet.aldq = left + 6;
				sheet.alds = top + 1;
				sheet.aldr = top + 1;
				sheet.aldt = left + 1;
				return;
			}
			sheet.aldo = top + 17;
			sheet.aldq = left + 2;
			sheet.alds = top + 1;
			sheet.aldr = top + 1;
			sheet.aldt = left + 1;
			return;
		}
		int headerRow = top + 1;
		// The header row stays one below the top only when data lies on rows, several captioned
		// column fields exist, or the single column field is an ordinary field or a data field
		// shown with sheet.alhs(); otherwise it moves to the top row.
		if (styles.wnn().boyy() || sheet.algs() != hdr.Bottom || colFieldCount != 0 || rowFieldCount == 0 || dataFieldCount != 0)
		{
			bool dataOnRows = sheet.alge() && rowFieldCount > 0 && (sheet.alfs() == null || (sheet.alfs() != null && sheet.alfs().qdo != FieldAxis.Row));
			bool manyColumns = colFieldCount > 1 && sheet.alid();
			bool singleColumn = colFieldCount == 1 && sheet.alfo()[0].qdq != -2 && sheet.alfo()[0].qdq != 65534;
			bool singleDataColumn = colFieldCount == 1 && (sheet.alfo()[0].qdq == -2 || sheet.alfo()[0].qdq == 65534) && sheet.alhs();
			if (!(dataOnRows || manyColumns || singleColumn || singleDataColumn))
			{
				headerRow = top;
			}
		}
		if (isCompact)
		{
			// Without data fields and without sheet.aliz() the compact layout keeps a fixed block
			// of 13 rows and 6 columns right of the row headers.
			if (dataFieldCount == 0 && !sheet.aliz())
			{
				sheet.aldo = top + 13;
				sheet.aldq = left + rowHeaderColumns + 5;
				sheet.aldr = headerRow;
				sheet.alds = top + ((colFieldCount == 0) ? 1 : colFieldCount);
				sheet.aldt = left + rowHeaderColumns;
				return;
			}
			if (!sheet.alge() && rowFieldCount == 0 && colFieldCount == 1 && sheet.alfo()[0].qdq < 0)
			{
				sheet.aldt = left;
			}
			else
			{
				sheet.aldt = left + rowHeaderColumns;
			}
			if (colFieldCount == 0 && (sheet.alge() || !options.boyy()) && (sheet.alfs() == null || sheet.alfs().qdo != FieldAxis.Row))
			{
				sheet.aldr = headerRow + 1;
			}
			else
			{
				sheet.aldr = headerRow;
				if (colFieldCount == 0 && ((sheet.alfs() == null && !sheet.alge()) || (sheet.alfs() != null && sheet.alfs().qdo == FieldAxis.Row && (sheet.alge() || sheet.alid()))))
				{
					sheet.aldr++;
				}
			}
			if (colFieldCount != 0)
			{
				// The right edge follows the number of column tuples, falling back to one column
				// per column field when there are none.
				sheet.aldq = sheet.aldt + sheet.aldm.Count - 1;
				if (sheet.aldm.Count == 0)
				{
					sheet.aldq = sheet.aldt + colFieldCount - 1;
				}
				// One extra header row is reserved above the data when captions need it; this
				// block decides between top + colFieldCount + 1 and top + colFieldCount.
				bool extraRow = (sheet.alid() && (dataFieldCount == 0 || dataFieldCount >= 2)) || sheet.alge() || dataFieldCount == 1;
				if (extraRow && (sheet.alfs() == null || (sheet.alfs() != null && sheet.alfs().qdo != FieldAxis.Cloumn && sheet.alid()) || colFieldCount > 1 || sheet.alge() || (sheet.alhs() && sheet.alid() && colFieldCount == 1 && sheet.alfs() != null && sheet.alfs().qdo == FieldAxis.Cloumn)))
				{
					sheet.alds = top + colFieldCount + 1;
				}
				else
				{
					sheet.alds = top + colFieldCount;
				}
			}
			else
			{
				if (dataFieldCount == 0 && sheet.alge())
				{
					sheet.aldq = sheet.aldt + 6;
				}
				else if (rowHeaderColumns != 0 && dataFieldCount == 0 && colFieldCount == 0)
				{
					sheet.aldq = sheet.aldt - 1;
				}
				else
				{
					sheet.aldq = sheet.aldt;
				}
				if ((!sheet.alge() && (options.boyw() == fom.Xlsx || options.boyw() == fom.Xlsm)) || (sheet.alfs() != null && sheet.alfs().qdo == FieldAxis.Row))
				{
					sheet.alds = headerRow;
					if (colFieldCount == 0 && ((sheet.alfs() == null && !sheet.alge()) || (sheet.alfs() != null && sheet.alfs().qdo == FieldAxis.Row && (sheet.alge() || sheet.alid()))))
					{
						sheet.alds++;
					}
				}
				else
				{
					sheet.alds = headerRow + 1;
				}
			}
			if (rowFieldCount != 0)
			{
				// The bottom follows the row tuples: with alds 5 and 10 row tuples, aldo is 14.
				sheet.aldo = sheet.alds + sheet.aldl.Count - 1;
				return;
			}
			if (dataFieldCount == 0)
			{
				sheet.aldo = sheet.alds + 13;
				return;
			}
			sheet.aldo = sheet.alds;
			return;
		}
		// The non-compact layout puts data one row below the top and spans one column per data
		// field.
		if (dataFieldCount == 0 && !sheet.aliz())
		{
			sheet.aldo = top + 13;
			sheet.alds = headerRow;
			sheet.aldr = headerRow;
			sheet.aldt = left + rowHeaderColumns;
			sheet.aldq = left + 5 + rowHeaderColumns;
			return;
		}
		sheet.aldt = left + rowHeaderColumns;
		sheet.aldr = headerRow;
		sheet.aldq = sheet.aldt + ((dataFieldCount == 0) ? 0 : (dataFieldCount - 1));
		sheet.alds = top + 1;
		if (rowFieldCount != 0)
		{
			sheet.aldo = sheet.alds + sheet.aldl.Count - 1;
			return;
		}
		sheet.aldo = sheet.alds;
	}

	/// <summary>
	/// Recursively turns the tree below node into tuples. keys[4 + level] takes each child's index;
	/// keys[2] holds the tuple depth, keys[1] the subtotal code and keys[0] is lowered or reset
	/// around each AddTuple. options.boxb.sxp() is called once per node visited.
	/// </summary>
	private void BuildAxisTuples(LayoutData node, FieldList fields, int[] keys, int level, bool hasDataField, EvalContext evalContext)
	{
		options.boxb.sxp();
		FieldDefinition field = fields[level];
		int fieldCount = fields.bcya();
		int startLevel = level;
		bool isDataField = field.qen();
		int childCount = node.Extras.Count;
		for (int i = 0; i < childCount; i++)
		{
			LayoutData child = (LayoutData)node.Extras[i];
			keys[4 + level] = child.Index;
			if (isDataField)
			{
				// A data field level encodes the data field index into keys[3] as index << 1, plus
				// index / 256 << 16 when it exceeds 255 and sheet.alfa() is false; the 65025 mask
				// below clears those bits again.
				keys[3] |= child.bjfe.aqag() << 1;
				if (child.bjfe.aqag() > 255 && !sheet.alfa())
				{
					keys[3] |= child.bjfe.aqag() / 256 << 16;
				}
			}
			// On the last field each child becomes a leaf tuple of depth level + 1.
			if (level + 1 == fields.bcya())
			{
				keys[2] = level + 1;
				AddTuple(keys, child.Items);
				keys[0] = level;
			}
			else if (child.bjfe.apzs())
			{
				keys[2] = level + 1;
				for (int j = level + 1; j < fieldCount; j++)
				{
					keys[4 + j] = 32767;
				}
				// A child with apzs() above the detail level on the primary axis is expanded into
				// one tuple per data field. With qgd() it first gets an extra tuple and then one
				// per data field; otherwise data field 0 is placed in the first tuple and the rest
				// follow.
				if (primaryAxis == fields.bcxz() && level < detailFieldIndex)
				{
					if (field.qgd())
					{
						AddTuple(keys, child.Items);
						keys[2] = detailFieldIndex + 1;
						keys[0] = detailFieldIndex;
						for (int d = 0; d < dataFieldCount; d++)
						{
							keys[3] |= d << 1;
							if (d > 255 && !sheet.alfa())
							{
								keys[3] |= d / 256 << 16;
							}
							keys[4 + detailFieldIndex] = d;
							AddTuple(keys, child.Items);
							keys[3] &= 65025;
						}
					}
					else
					{
						keys[4 + detailFieldIndex] = 0;
						AddTuple(keys, child.Items);
						keys[2] = detailFieldIndex + 1;
						keys[0] = detailFieldIndex;
						for (int d2 = 1; d2 < dataFieldCount; d2++)
						{
							keys[3] |= d2 << 1;
							if (d2 > 255 && !sheet.alfa())
							{
								keys[3] |= d2 / 256 << 16;
							}
							keys[4 + detailFieldIndex] = d2;
							AddTuple(keys, child.Items);
							keys[3] &= 65025;
						}
					}
					keys[0] = level;
				}
				else
				{
					if (level < keys[0])
					{
						keys[0] = level;
					}
					AddTuple(keys, child.Items);
					keys[0] = level;
				}
			}
			else if (isDataField)
			{
				BuildAxisTuples(child, fields, keys, level + 1, hasDataField, evalContext);
				keys[0] = level;
			}
			else
			{
				bool subtotalWritten = false;
				// On the row axis a field with qgd() adds its subtotal tuple before its children:
				// without qgb() the tuple has no records, with qgb() it gets the child's records.
				if (fields.bcxz() == FieldAxis.Row)
				{
					if (level > 0 && !fields[level - 1].qgd() && fields[level].qgd())
					{
						if (i == 0)
						{
							keys[2] = level + 1;
							AddTuple(keys, child.Items);
							keys[0] = level + 1;
						}
						else
						{
							keys[0] = level;
							keys[2] = level + 1;
							AddTuple(keys, child.Items);
							keys[0] = level + 1;
						}
					}
					else if (field.qgd())
					{
						keys[0] = level;
						keys[2] = level + 1;
						for (int k = level + 1; k < fieldCount; k++)
						{
							keys[4 + k] = 32767;
						}
						if (!field.qgb())
						{
							AddTuple(keys, null);
						}
						else
						{
							AddTuple(keys, child.Items);
						}
						keys[0]++;
						subtotalWritten = true;
					}
					else if (child.Extras.Count > 0 && i > 0)
					{
						keys[0] = level;
					}
				}
				BuildAxisTuples(child, fields, keys, level + 1, hasDataField, evalContext);
				if (i == 0 && !subtotalWritten && field.qgd())
				{
					keys[0]++;
				}
				// After the children, subtotal tuples are added when the field's settings and the
				// position of the data field call for them; on the column axis keys[1] and keys[2]
				// are forced to 1 first.
				if (child.Extras.Count > 0)
				{
					bool outerFilterOk = !hasDataField || (fieldCount > 2 && !field.qet());
					bool beforeDataField;
					if (outerFilterOk && sheet.alfs() != null && fields.bcxz() == sheet.alfs().qdo && field.qdt < sheet.alfs().qdt)
					{
						if (sheet.alfs().qdt == fieldCount - 1)
						{
							beforeDataField = field.qdt < fieldCount - 2;
						}
						else
						{
							beforeDataField = true;
						}
					}
					else
					{
						beforeDataField = false;
					}
					bool outlineSubtotal = !field.qgd() && !field.qet() && field.qdt + 1 < fields.bcya() && !fields[field.qdt + 1].qen();
					bool topSubtotal = field.qgd() && !field.qgb() && field.qdt + 1 < fields.bcya() && !fields[field.qdt + 1].qen();
					if (fields.bcxz() == FieldAxis.Cloumn)
					{
						if ((outerFilterOk && field.qdt + 1 < fieldCount && !fields[field.qdt + 1].qen()) || beforeDataField || outlineSubtotal || topSubtotal)
						{
							keys[0] = level;
							keys[1] = 1;
							keys[2] = 1;
							AddSubtotals(keys, level, fields, field, child.Items);
						}
						if (hasDataField)
						{
							keys[0] = startLevel;
						}
					}
					else if (beforeDataField || outlineSubtotal || topSubtotal)
					{
						keys[0] = level;
						AddSubtotals(keys, level, fields, field, child.Items);
					}
				}
			}
			if (isDataField)
			{
				keys[3] &= 65025;
			}
			// A row field with qga() that is not the last field adds a tuple with code 14 after
			// each item, unless the previous tuple is already blank.
			if (!field.qen() && field.qga() && fields.bcxz() == FieldAxis.Row && level != fields.bcya() - 1 && currentTuples != null && currentTuples.Count > 0 && currentTuples[currentTuples.Count - 1].butc() != hbq.Blank)
			{
				int savedKind = keys[1];
				keys[1] = 14;
				AddTuple(keys, child.Items);
				keys[1] = savedKind;
			}
			// After the last child the slots from this level on are reset to 32767 so the parent's
			// next child starts clean.
			if (i == childCount - 1)
			{
				int limit = ((fields.bcxz() == FieldAxis.Cloumn) ? colFieldCount : rowFieldCount);
				for (int l = level; l < limit; l++)
				{
					keys[4 + l] = 32767;
				}
			}
		}
		keys[0] = startLevel;
		if (level != 0)
		{
			return;
		}
		// Only the top-level call adds the last field's subtotals and the grand totals.
		if (NeedsLastFieldTuples(fields))
		{
			AddLastFieldTuples(keys, fields, node);
		}
		// A single field whose source index is -2 or 65534 gets no grand total on its axis.
		if ((colFieldCount == 1 && (sheet.alfo()[0].qdq == -2 || sheet.alfo()[0].qdq == 65534) && fields.bcxz() == FieldAxis.Cloumn) || (rowFieldCount == 1 && (sheet.alfp()[0].qdq == -2 || sheet.alfp()[0].qdq == 65534) && fields.bcxz() == FieldAxis.Row))
		{
			return;
		}
		if ((sheet.algg() && fields.bcxz() == FieldAxis.Cloumn) || (sheet.algd() && fields.bcxz() == FieldAxis.Row))
		{
			if (fields.bcyb() && fields.bcxz() == FieldAxis.Row && currentTuples != null && currentTuples.Count > 0 && currentTuples[currentTuples.Count - 1].butc() != hbq.Blank)
			{
				int savedKind2 = keys[1];
				keys[1] = 14;
				AddTuple(keys, sourceRecords);
				keys[1] = savedKind2;
			}
			// Bit 1 of keys[3] is set when sheet.alfs() lies on this axis.
			if ((sheet.alfs() != null && sheet.alfs().qdo == FieldAxis.Row && fields.bcxw == FieldAxis.Row) || (sheet.alfs() != null && sheet.alfs().qdo == FieldAxis.Cloumn && fields.bcxw == FieldAxis.Cloumn))
			{
				keys[3] |= 1;
			}
			// The grand total tuple has depth 1, code 13, bits 2560 in keys[3] and item 0 at level
			// 0; on the primary axis it is repeated once per data field.
			keys[0] = 0;
			keys[1] = 13;
			keys[2] = 1;
			keys[3] |= 2560;
			keys[4] = 0;
			for (int m = 1; m < fieldCount; m++)
			{
				keys[4 + m] = 32767;
			}
			if (primaryAxis == fields.bcxz())
			{
				AddDataFieldTuples(keys, level);
				return;
			}
			AddTuple(keys, sourceRecords);
		}
	}

	/// <summary>
	/// Adds one set of subtotal tuples per non-apzp item of the last field with every outer level
	/// at 32767. Records are taken from a shared copy so each record goes to at most one item.
	/// </summary>
	private void AddLastFieldTuples(int[] keys, FieldList fields, LayoutData node)
	{
		List<SourceRecord> remaining = new List<SourceRecord>();
		int recordCount = sourceRecords.Count;
		bool[] taken = new bool[recordCount];
		scanStart = 0;
		for (int i = 0; i < recordCount; i++)
		{
			remaining.Add(sourceRecords[i]);
		}
		int lastLevel = fields.bcya() - 1;
		FieldDefinition lastField = fields[lastLevel];
		keys[0] = lastLevel;
		int count = fields.bcya();
		for (int j = 0; j < count - 1; j++)
		{
			keys[4 + j] = 32767;
		}
		int itemTotal = lastField.qdv().vzv();
		for (int k = 0; k < itemTotal; k++)
		{
			ItemValue item = lastField.qdv()[k];
			if (!item.apzp())
			{
				keys[4 + count - 1] = item.aqag();
				List<SourceRecord> matching = TakeRecordsWithValue(remaining, lastField.qdq, k, taken);
				AddSubtotals(keys, lastLevel, fields, lastField, matching);
			}
		}
	}

	/// <summary>
	/// Adds one tuple per data field with its index encoded in keys[3] (index 3 sets bits 6).
	/// Fields with qek() get all source records; other fields get null records. The mask restores
	/// keys[3] after each.
	/// </summary>
	private void AddDataFieldTuples(int[] keys, int level)
	{
		for (int i = 0; i < dataFieldCount; i++)
		{
			FieldDefinition field = sheet.alfr()[i];
			keys[3] |= i << 1;
			if (i > 255 && !sheet.alfa())
			{
				keys[3] |= i / 256 << 16;
			}
			if (field.qek())
			{
				AddTuple(keys, sourceRecords);
			}
			else
			{
				AddTuple(keys, null);
			}
			keys[3] &= 65025;
		}
	}

	/// <summary>
	/// Adds per-data-field subtotal tuples for a field: none with flv.None, one round with code 1
	/// when calculated items exist or qeu() holds, otherwise one round per enabled subtotal
	/// function. keys[1] is reset to 0.
	/// </summary>
	private void AddSubtotalsPerDataField(int[] keys, int level, FieldList fields, FieldDefinition field)
	{
		if (field.qdy(flv.None))
		{
			return;
		}
		if (hasCalculatedItems || field.qeu())
		{
			keys[1] = 1;
			AddDataFieldTuples(keys, level);
		}
		else
		{
			for (int i = 0; i < subtotalFunctions.Length; i++)
			{
				if (field.qdy(subtotalFunctions[i]))
				{
					keys[1] = i + 2;
					AddDataFieldTuples(keys, level);
				}
			}
		}
		keys[1] = 0;
	}

	/// <summary>
	/// Marks the tuples as subtotals with bit 512 and depth level + 1; 65023 clears exactly that
	/// bit afterwards so later tuples are unaffected.
	/// </summary>
	private void AddSubtotals(int[] keys, int level, FieldList fields, FieldDefinition field, List<SourceRecord> records)
	{
		keys[2] = level + 1;
		keys[3] |= 512;
		if (fields.bcxz() == primaryAxis && level < detailFieldIndex)
		{
			AddSubtotalsPerDataField(keys, level, fields, field);
		}
		else if (!field.qdy(flv.None))
		{
			if (hasCalculatedItems || field.qeu())
			{
				keys[1] = 1;
				AddTuple(keys, records);
			}
			else
			{
				for (int i = 0; i < subtotalFunctions.Length; i++)
				{
					if (field.qdy(subtotalFunctions[i]))
					{
						keys[1] = i + 2;
						AddTuple(keys, records);
					}
				}
			}
		}
		keys[3] &= 65023;
		keys[1] = 0;
	}

	/// <summary>
	/// Counts page fields whose selected index lies within their item range; null when none,
	/// otherwise their keys.
	/// </summary>
	private int[][] GetPageFilterKeys()
	{
		int count = 0;
		for (int i = 0; i < itemCount; i++)
		{
			FieldDefinition field = sheet.alfq()[i];
			if (field.qfy() >= 0 && field.qfy() < field.qdv().vzv())
			{
				count++;
			}
		}
		if (count == 0)
		{
			return null;
		}
		return BuildFieldKeys(count);
	}

	/// <summary>
	/// Evaluates a field reference from the current data field's formula using the records and
	/// positions in renderState; a reference beyond the source's field count gives kew.cccb.
	/// </summary>
	internal IPdfValue EvaluateFieldReference(int index, EvalContext evalContext)
	{
		hic reference = renderState.awse.qdm.qdj.ahoh[index];
		if (reference.bjpx >= sheet.alde.mjp.Count)
		{
			return kew.cccb;
		}
		FieldDefinition field = sheet.alft()[reference.bjpx];
		return ComputeValue(renderState.awrz, field, renderState.awsb, renderState.awsc);
	}

	/// <summary>
	/// A null formula gives kew.cccb; otherwise the whole byte array is handed to lb.miy and its
	/// result evaluated with odg.
	/// </summary>
	internal IPdfValue EvaluateFormula(byte[] formula, EvalContext evalContext)
	{
		if (formula == null)
		{
			return kew.cccb;
		}
		return lb.miy(evalContext, formula, 0, formula.Length).odg(evalContext);
	}

	internal IPdfValue ComputeValue(List<SourceRecord> records, FieldDefinition field, int rowIndex, int colIndex)
	{
		return ComputeValue(records, field, rowIndex, colIndex, null, null);
	}

	/// <summary>
	/// Computes one cell value. Missing tuples are looked up from the indexes, with -1 meaning
	/// none. Formula fields (qek) evaluate their own formula with this renderer installed,
	/// calculated items evaluate the item's formula, and other fields aggregate records with the
	/// field's function or a subtotal tuple's function.
	/// </summary>
	internal IPdfValue ComputeValue(List<SourceRecord> records, FieldDefinition field, int rowIndex, int colIndex, ItemTuple rowItem, ItemTuple columnItem)
	{
		ItemTuple colTuple = columnItem;
		ItemTuple rowTuple = rowItem;
		if (colTuple == null)
		{
			colTuple = ((colIndex <= -1) ? null : colTuples[colIndex]);
		}
		if (rowTuple == null)
		{
			rowTuple = ((rowIndex <= -1) ? null : rowTuples[rowIndex]);
		}
		if (field.qek())
		{
			if (hasCalculatedItems && (rowTuple == null || rowTuple.butd()) && colTuple != null)
			{
				colTuple.butd();
			}
			context.bbza.yrp = this;
			RenderState previous = PushRenderState(rowIndex, colIndex, field, null, records, 0);
			IPdfValue value = EvaluateFormula(field.qdm.qdj.ahog, context);
			// A formula that yields nothing counts as 0.
			if (value == null || value.odm() == ValueKind.Null)
			{
				value = jyw.catl(0);
			}
			renderState = previous;
			return value;
		}
		int count = 0;
		bool flag = false;
		bool useSiblings = hasCalculatedItems;
		// When both tuples have butd(), the calculated item is taken from the row tuple first and
		// from the column tuple otherwise, and its formula decides the value; axis 1 or 2 tells
		// EvaluateCalculatedItem which tuple to vary.
		if (hasCalculatedItems && rowTuple != null && rowTuple.butd() && colTuple != null && colTuple.butd())
		{
			ioa item = rowTuple.buta(sheet.alfp(), rowHasCalculatedItems);
			int axis = 1;
			if (item == null)
			{
				item = colTuple.buta(sheet.alfo(), colHasCalculatedItems);
				axis = 2;
			}
			if (item != null)
			{
				RenderState previous2 = PushRenderState(rowIndex, colIndex, field, item, records, axis);
				IPdfValue result = EvaluateFormula(item.bruc, context);
				renderState = previous2;
				return result;
			}
			useSiblings = false;
		}
		PivotFunction function = field.qfs();
		// Subtotal tuples with their own function (buth()) override the data field's function, row
		// tuple first.
		if (rowTuple != null && rowTuple.buth() && rowTuple.bute() != field.qfs())
		{
			function = rowTuple.bute();
		}
		else if (colTuple != null && colTuple.buth() && colTuple.bute() != field.qfs())
		{
			function = colTuple.bute();
		}
		ArrayList values = null;
		// With calculated items present, a tuple without butd() takes its value from its sibling
		// tuples' results rather than from its own records.
		if (useSiblings)
		{
			if (colTuple != null && !colTuple.butd())
			{
				values = new ArrayList();
				CollectSiblingValues(values, rowIndex, colIndex, sheet.alfo(), colTuples, field, records);
				count = values.Count;
			}
			else if (rowTuple != null && !rowTuple.butd())
			{
				values = new ArrayList();
				CollectSiblingValues(values, rowIndex, colIndex, sheet.alfp(), rowTuples, field, records);
				count = values.Count;
			}
		}
		if (values == null)
		{
			values = vp.pfz(records, true, field, sourceFieldFlags, function, sheet.alde, out count, out flag);
		}
		return fn.kub(function, count, values, flag);
	}

	/// <summary>
	/// Adds one sibling's numeric value. Returns false to keep scanning when the data field indexes
	/// differ or the sibling lacks butd(), and true to stop once the sibling has a different item
	/// on any of the first levels.
	/// </summary>
	private bool CollectSiblingValue(ArrayList values, FieldList fields, ItemTuple tuple, ItemTuple sibling, int levels, int siblingIndex, int rowIndex, int colIndex, FieldDefinition field, List<SourceRecord> records)
	{
		if (tuple.butl() != sibling.butl())
		{
			return false;
		}
		if (tuple.butl() && tuple.butm() != sibling.butm())
		{
			return false;
		}
		for (int i = levels - 1; i >= 0; i--)
		{
			if (tuple[i] != sibling[i])
			{
				return true;
			}
		}
		if (!sibling.butd())
		{
			return false;
		}
		IPdfValue value = null;
		bool useCached = true;
		// Outside a calculated item evaluation (awsd 0) the sibling's value is recomputed from its
		// records; inside one, the value already in cellValues is used.
		if (renderState.awsd == 0)
		{
			if (fields.bcxz() == FieldAxis.Row)
			{
				ItemTuple rowTuple = rowTuples[siblingIndex];
				ItemTuple colTuple = null;
				if (colIndex >= 0)
				{
					colTuple = colTuples[colIndex];
				}
				List<SourceRecord> matching = FilterRecords(rowTuple.busx, colTuple, primaryAxis == FieldAxis.Cloumn, sheet.alfo());
				value = ComputeValue(matching, field, siblingIndex, colIndex);
				useCached = false;
			}
			else
			{
				ItemTuple colTuple2 = colTuples[siblingIndex];
				ItemTuple rowTuple2 = null;
				if (rowIndex >= 0)
				{
					rowTuple2 = rowTuples[rowIndex];
				}
				List<SourceRecord> matching2 = FilterRecords(rowTuple2.busx, colTuple2, primaryAxis == FieldAxis.Cloumn, sheet.alfo());
				value = ComputeValue(matching2, field, rowIndex, siblingIndex);
				useCached = false;
			}
		}
		if (useCached)
		{
			value = ((fields.bcxz() != FieldAxis.Row) ? cellValues[rowIndex, siblingIndex] : cellValues[siblingIndex, colIndex]);
		}
		if (value != null && value.odn())
		{
			values.Add((double)value.njx());
		}
		return false;
	}

	/// <summary>
	/// Picks the tuple and scan direction: grand totals compare one level fewer, and a row subtotal
	/// whose last field has qgd() and qgb() scans forward because its children follow it; otherwise
	/// the scan goes backward.
	/// </summary>
	private void CollectSiblingValues(ArrayList values, int rowIndex, int colIndex, FieldList fields, List<ItemTuple> tuples, FieldDefinition field, List<SourceRecord> records)
	{
		int index = ((fields.bcxz() == FieldAxis.Row) ? rowIndex : colIndex);
		ItemTuple tuple = tuples[index];
		int levels = tuple.butf();
		bool searchBackward = true;
		if (tuple.butk())
		{
			levels--;
		}
		else if (fields.bcxz() == FieldAxis.Row)
		{
			FieldDefinition lastField = fields[levels - 1];
			if (lastField.qgd() && lastField.qgb())
			{
				searchBackward = false;
			}
		}
		if (searchBackward)
		{
			for (int i = index - 1; i >= 0; i--)
			{
				ItemTuple sibling = tuples[i];
				if (CollectSiblingValue(values, fields, tuple, sibling, levels, i, rowIndex, colIndex, field, records))
				{
					break;
				}
			}
			return;
		}
		for (int j = index + 1; j < tuples.Count; j++)
		{
			ItemTuple sibling2 = tuples[j];
			if (CollectSiblingValue(values, fields, tuple, sibling2, levels, j, rowIndex, colIndex, field, records))
			{
				break;
			}
		}
	}

	/// <summary>
	/// Reorders node's children by the value of one data field computed from each child's records,
	/// optionally narrowed by the field's aepr conditions, in the order qfk() selects. Null sort
	/// values are replaced by acr.rnl.
	/// </summary>
	private void SortByDataField(LayoutData node, FieldDefinition field, int dataIndex, EvalContext evalContext)
	{
		if (dataIndex >= dataFieldCount || dataIndex < 0)
		{
			return;
		}
		LayoutData child = null;
		int[] conditions = field.qdg.aepr(false);
		FieldDefinition dataField = sheet.alfr()[dataIndex];
		jgh sorter = new jgh(true, field.qfk());
		int count = node.Extras.Count;
		for (int i = 0; i < count; i++)
		{
			child = (LayoutData)node.Extras[i];
			List<SourceRecord> records = child.Items;
			if (conditions != null)
			{
				records = FilterNodeRecords(conditions, child);
			}
			IPdfValue value = ComputeValue(records, dataField, -1, -1);
			value = ApplyDisplayRules(value);
			object sortValue = value.odm(evalContext);
			if (sortValue == null)
			{
				sortValue = acr.rnl;
			}
			sorter.bwfi(sortValue, i, child.bjfe == null || child.bjfe.aqae() == null);
		}
		int[] order = sorter.bwfj();
		ArrayList sorted = new ArrayList();
		int orderCount = order.Length;
		for (int j = 0; j < orderCount; j++)
		{
			sorted.Add(node.Extras[order[j]]);
		}
		node.Extras = sorted;
	}

	/// <summary>
	/// conditions is a flat list of [source index, item index] pairs; a record is kept only when it
	/// matches every pair, so [3, 7, 5, 0] needs item 7 at index 3 and item 0 at index 5.
	/// </summary>
	private List<SourceRecord> FilterNodeRecords(int[] conditions, LayoutData node)
	{
		int count = node.Items.Count;
		List<SourceRecord> list = new List<SourceRecord>();
		for (int i = 0; i < count; i++)
		{
			SourceRecord record = node.Items[i];
			object[] values = record.aahb;
			bool matches = true;
			for (int j = 0; j < conditions.Length; j += 2)
			{
				cwp value = (cwp)values[conditions[j]];
				if (conditions[j + 1] != value.affa())
				{
					matches = false;
					break;
				}
			}
			if (matches)
			{
				list.Add(record);
			}
		}
		return list;
	}

	/// <summary>
	/// Only a field list with more than one field whose last field has explicit subtotals needs the
	/// extra tuples, unless that field is sheet.alfs() with several data fields.
	/// </summary>
	private bool NeedsLastFieldTuples(FieldList fields)
	{
		if (fields.bcya() > 1)
		{
			FieldDefinition lastField = fields[fields.bcya() - 1];
			if (dataFieldCount > 1 && lastField == sheet.alfs())
			{
				return false;
			}
			if (lastField.qdy(flv.Automatic))
			{
				return false;
			}
			if (lastField.qdy(flv.None))
			{
				return false;
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// Returns the area style the sheet's style tables assign to the cell, or null when it resolves
	/// to index 15 or equals the cell's current index, so unchanged cells are not rewritten.
	/// </summary>
	private CellFormat GetPendingStyle(int row, int column)
	{
		CellFormat format = sheet.alei[sheet.alej[row - sheet.aldn, column - sheet.aldp]];
		int currentIndex = grid.aclh(row, column);
		int styleIndex = styles.wol().ajyl(format);
		if (styleIndex == 15)
		{
			return null;
		}
		if (styleIndex != currentIndex)
		{
			return format;
		}
		return null;
	}

	/// <summary>
	/// When the cell's current format has the Number flag and blld(), the new format is merged with
	/// the cell's format string and id so the number format is kept.
	/// </summary>
	private void SetCellStyle(Cell cell, CellFormat format)
	{
		CellFormat current = grid.aclj().wnr(cell.akww.aeok);
		if (current.blkk(FlagCode.Number) && current.blld())
		{
			CellFormat merged = new CellFormat(styles);
			merged.blkk(format, (NodeState)null);
			ezc.avxw(current.bllw(), merged);
			merged.blky(current.blls());
			cell.akxh(merged);
		}
		else
		{
			cell.akxh(format);
		}
	}

	private void ApplyAreaStyle(Cell cell)
	{
		ApplyAreaStyle(cell.akxl(), cell.akxm(), cell, null);
	}

	/// <summary>
	/// Applies the style the sheet's tables assign to a cell, creating the cell when target is
	/// null. A data field's custom format string, or else its format id, is applied first, then the
	/// area style is merged while keeping the cell's number format.
	/// </summary>
	private void ApplyAreaStyle(int row, int column, Cell target, FieldDefinition field)
	{
		Cell cell = target;
		CellFormat areaStyle = sheet.alei[sheet.alej[row - sheet.aldn, column - sheet.aldp]];
		if (cell == null)
		{
			cell = grid.acjx(row, column, false);
		}
		if (field != null)
		{
			if (field.qff() != string.Empty)
			{
				CellFormat custom = new CellFormat(styles);
				ezc.avxw(field.qff(), custom);
				cell.akxd(custom);
			}
			else if (field.qfz() != 0)
			{
				CellFormat number = new CellFormat(styles);
				number.blkw(field.qfz());
				cell.akxd(number);
			}
		}
		CellFormat current = grid.aclj().wnr(cell.akww.aeok);
		if (current.blkk(FlagCode.Number) && current.blld())
		{
			CellFormat merged = new CellFormat(styles);
			merged.blkk(areaStyle, (NodeState)null);
			if (!string.IsNullOrEmpty(current.bllw()))
			{
				ezc.avxw(current.bllw(), merged);
			}
			merged.blky(current.blls());
			cell.akxh(merged);
		}
		else
		{
			cell.akxh(areaStyle);
		}
	}

	/// <summary>
	/// Styles a page-field cell from sheet.alek, indexed by page field and 0 for the caption or 1
	/// for the value; non-numeric cells get left alignment.
	/// </summary>
	private void ApplyPageStyle(Cell cell, int row, int column)
	{
		if (cell != null)
		{
			CellFormat pageStyle = sheet.alei[sheet.alek[row, column]];
			if (cell.akxr() != CellValueType.Numeric)
			{
				pageStyle.blkk(CellAlignment.Left);
			}
			CellFormat current = grid.aclj().wnr(cell.akww.aeok);
			if (current.blkk(FlagCode.Number) && current.blld())
			{
				CellFormat merged = new CellFormat(styles);
				merged.blkk(pageStyle, (NodeState)null);
				if (!string.IsNullOrEmpty(current.bllw()))
				{
					ezc.avxw(current.bllw(), merged);
				}
				merged.blky(current.blls());
				cell.akxh(merged);
			}
			else
			{
				cell.akxh(pageStyle);
			}
		}
	}

	/// <summary>
	/// Builds [source index, item aqag()] pairs for page fields whose selected index lies within
	/// their items; a negative count makes the method count them first.
	/// </summary>
	internal int[][] BuildFieldKeys(int count)
	{
		if (count < 0)
		{
			count = 0;
			for (int i = 0; i < itemCount; i++)
			{
				FieldDefinition field = sheet.alfq()[i];
				if (field.qfy() >= 0 && field.qfy() < field.qdv().vzv())
				{
					count++;
				}
			}
		}
		if (count == 0)
		{
			return null;
		}
		int[][] keys = new int[count][];
		count = 0;
		for (int j = 0; j < itemCount; j++)
		{
			FieldDefinition field2 = sheet.alfq()[j];
			if (field2.qfy() >= 0 && field2.qfy() < field2.qdv().vzv())
			{
				ItemValue item = field2.qdv()[field2.qfy()];
				keys[count] = new int[2];
				keys[count][0] = field2.qdm.qdq;
				keys[count][1] = item.aqag();
				count++;
			}
		}
		return keys;
	}

	/// <summary>
	/// True when any calculated item formula has an entry for this field and item pair, so such
	/// items are not excluded as hidden.
	/// </summary>
	internal bool HasFieldValue(int fieldIndex, int itemIndex)
	{
		bwt items = sheet.alde.mjs;
		if (items == null || items.Count == 0)
		{
			return false;
		}
		ioa item = null;
		int formulaCount = 0;
		hic formula = null;
		jbv entry = null;
		int entryCount = 0;
		int count = items.Count;
		for (int i = 0; i < count; i++)
		{
			item = items[i];
			if (item.brud == null)
			{
				continue;
			}
			formulaCount = item.brud.Count;
			for (int j = 0; j < formulaCount; j++)
			{
				formula = item.brud[j];
				if (formula.bjqb().Count == 0)
				{
					continue;
				}
				entryCount = formula.bjqb().Count;
				for (int k = 0; k < entryCount; k++)
				{
					entry = formula.bjqb()[k];
					if (entry.bvcf == itemIndex && entry.bvce == fieldIndex)
					{
						return true;
					}
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Rebuilds sourceRecords, keeping each source record that matches every page-field key and
	/// holds no excluded item. Exclusion tables, one per source field, are filled from hidden row
	/// and column items, page-field selections, label filters and discontiguous fields.
	/// </summary>
	internal void BuildSourceRecords()
	{
		if (sheet.alde.mks() == null)
		{
			return;
		}
		sourceFieldFlags = sheet.alde.mku();
		sourceRecords = new List<SourceRecord>();
		hos records = sheet.alde.mks();
		if (records == null || sourceFieldFlags == null)
		{
			return;
		}
		int hiddenCount = 0;
		int itemTotal = 0;
		Hashtable[] hidden = new Hashtable[sourceFieldFlags.Length];
		hiddenCount = CollectHiddenItems(sheet.alfp(), hidden, hiddenCount);
		hiddenCount = CollectHiddenItems(sheet.alfo(), hidden, hiddenCount);
		for (int i = 0; i < itemCount; i++)
		{
			FieldDefinition field = sheet.alfq()[i];
			if (field.qen())
			{
				continue;
			}
			// Page fields that are not grouped exclude their hidden items when multi-select
			// (qfb()), or every item except the selected one when single-select, unless the
			// selection is 32765.
			if (field.qdj == null || field.qdj.ahoj == null || field.qdj.ahoj.arda == -1)
			{
				itemTotal = field.qdv().vzv();
				for (int j = 0; j < itemTotal; j++)
				{
					ItemValue item = field.qdv()[j];
					if ((field.qfb() && field.qdv()[j].apzp()) || (!field.qfb() && field.qfy() != 32765 && field.qfy() != j))
					{
						Hashtable excluded = hidden[field.qdm.qdq];
						if (excluded == null)
						{
							excluded = new Hashtable();
							hidden[field.qdm.qdq] = excluded;
							hiddenCount++;
						}
						excluded.Add(item.aqag(), true);
					}
				}
			}
		}
		if (sheet.alfu() != null && sheet.alfu().Count > 0)
		{
			int filterCount = sheet.alfu().Count;
			for (int k = 0; k < filterCount; k++)
			{
				esg filter = sheet.alfu()[k];
				// Filters for which ezc.avxy holds are applied later by ApplyFilters as value
				// filters, so only label filters are handled here.
				if (ezc.avxy(filter.aujz))
				{
					continue;
				}
				int fieldIndex = filter.aujy;
				CellReference condition = filter.aukj();
				FieldDefinition filtered = sheet.alft()[fieldIndex];
				if (filtered.qen() || filtered.qdo == FieldAxis.Discontiguous)
				{
					continue;
				}
				// An existing exclusion table for a filtered field is cleared and its items reset
				// with apzp(false), so the filter's matches alone decide what that field hides.
				if (filtered.qdm.qdq < hidden.Length && hidden[filtered.qdm.qdq] != null)
				{
					hidden[filtered.qdm.qdq].Clear();
					for (int l = 0; l < filtered.qdv().vzv(); l++)
					{
						filtered.qdv()[l].apzp(false);
					}
				}
				itemTotal = filtered.qdv().vzv();
				for (int m = 0; m < itemTotal; m++)
				{
					ItemValue item2 = filtered.qdv()[m];
					// Items without a value are matched as emptyText.
					object value = item2.aqae();
					if (value == null)
					{
						value = emptyText;
					}
					if (!condition.bons(value))
					{
						continue;
					}
					Hashtable excluded2 = hidden[filtered.qdm.qdq];
					if (excluded2 == null)
					{
						excluded2 = new Hashtable();
						hidden[filtered.qdm.qdq] = excluded2;
						hiddenCount++;
					}
					excluded2.Add(item2.aqag(), true);
				}
			}
		}
		ArrayList discontiguous = GetDiscontiguousFields();
		int discontiguousCount = discontiguous.Count;
		if (discontiguousCount > 0)
		{
			for (int n = 0; n < discontiguousCount; n++)
			{
				FieldDefinition field3 = (FieldDefinition)discontiguous[n];
				itemTotal = field3.qdv().vzv();
				for (int p = 0; p < itemTotal; p++)
				{
					ItemValue item3 = field3.qdv()[p];
					if (field3.qdv()[p].apzp())
					{
						Hashtable excluded3 = hidden[field3.qdm.qdq];
						if (excluded3 == null)
						{
							excluded3 = new Hashtable();
							hidden[field3.qdm.qdq] = excluded3;
							hiddenCount++;
						}
						excluded3[item3.aqag()] = true;
					}
				}
			}
		}
		int recordCount = records.Count;
		for (int r = 0; r < recordCount; r++)
		{
			ccs[] values = records[r];
			bool include = true;
			if (filterKeys != null)
			{
				int keyCount = filterKeys.Length;
				for (int s = 0; s < keyCount; s++)
				{
					int sourceIndex = filterKeys[s][0];
					int itemIndex = filterKeys[s][1];
					// A record with no value at a key's field still passes; only a different item
					// index excludes it. With keys [[2, 4]], a record holding item 1 at index 2 is
					// dropped.
					if (values[sourceIndex] != null && values[sourceIndex].affa() != itemIndex)
					{
						include = false;
						break;
					}
				}
				if (!include)
				{
					continue;
				}
			}
			if (hiddenCount != 0)
			{
				int fieldCount = hidden.Length;
				for (int t = 0; t < fieldCount; t++)
				{
					if (hidden[t] == null)
					{
						continue;
					}
					Hashtable excluded4 = hidden[t];
					// Only shared-item values are checked against the exclusion tables.
					if (values[t] != null && values[t].obb() == app.SharedItem && excluded4[values[t].affa()] != null)
					{
						include = false;
						break;
					}
				}
				if (!include)
				{
					continue;
				}
			}
			sourceRecords.Add(new SourceRecord(values));
		}
	}

	/// <summary>
	/// Adds the hidden items of one field list to the exclusion tables and returns the updated
	/// count of tables in use. Items referenced by calculated item formulas are kept, and a hidden
	/// group item excludes every source item it covers.
	/// </summary>
	private int CollectHiddenItems(FieldList fields, Hashtable[] hidden, int hiddenCount)
	{
		int count = hiddenCount;
		int fieldCount = fields.bcya();
		for (int i = 0; i < fieldCount; i++)
		{
			FieldDefinition field = fields[i];
			if (field.qen())
			{
				continue;
			}
			int itemTotal = field.qdv().vzv();
			for (int j = 0; j < itemTotal; j++)
			{
				ItemValue item = field.qdv()[j];
				if (!field.qdv()[j].apzp() || HasFieldValue(field.qeo(), item.apzi))
				{
					continue;
				}
				Hashtable excluded = hidden[field.qdm.qdq];
				if (excluded == null)
				{
					excluded = new Hashtable();
					hidden[field.qdm.qdq] = excluded;
					count++;
				}
				if (field.qdj != null && field.qdj.ahoj != null && field.qdj.ahoj.arda != -1)
				{
					MatchSet matches = GetGroupMatches(field, item);
					for (int k = 0; k < matches.uis(); k++)
					{
						excluded.Add(matches[k], true);
					}
				}
				else
				{
					excluded.Add(item.aqag(), true);
				}
			}
		}
		return count;
	}

	/// <summary>
	/// Collects the tables sharing this table's cache key, from tempBook during Render or from
	/// sheet.alfe() otherwise, and returns the fields named by those tables that lie on the
	/// discontiguous axis.
	/// </summary>
	private ArrayList GetDiscontiguousFields()
	{
		ArrayList candidates = new ArrayList();
		int cacheKey = sheet.alde.mkk();
		if (tempBook != null)
		{
			itt tables = tempBook.aqon();
			int count = tables.Count;
			for (int i = 0; i < count; i++)
			{
				gwk table = tables[i].uae();
				if (table.bgzw == cacheKey)
				{
					candidates.Add(table);
				}
			}
		}
		else
		{
			dos tables2 = sheet.alfe().woy();
			int count2 = tables2.Count;
			for (int j = 0; j < count2; j++)
			{
				gwk table2 = tables2.aohb(j);
				if (table2.bgzw == cacheKey)
				{
					candidates.Add(table2);
				}
			}
		}
		int candidateCount = candidates.Count;
		FieldList allFields = sheet.alft();
		ArrayList result = new ArrayList();
		for (int k = 0; k < candidateCount; k++)
		{
			gwk table3 = (gwk)candidates[k];
			FieldDefinition field = allFields.bcxy(table3.bhaq());
			if (field != null && field.qdo == FieldAxis.Discontiguous)
			{
				result.Add(field);
			}
		}
		return result;
	}

	/// <summary>
	/// Returns the records that match the tuple. A blank tuple gives an empty list, a grand total
	/// returns the input list itself, and null records give an empty list.
	/// </summary>
	internal List<SourceRecord> FilterRecords(List<SourceRecord> records, ItemTuple tuple, bool skipDataField, FieldList fields)
	{
		List<SourceRecord> list = new List<SourceRecord>();
		if (tuple.butc() == hbq.Blank)
		{
			return list;
		}
		if (tuple.butk())
		{
			return records;
		}
		if (records == null)
		{
			return list;
		}
		bool matches = true;
		FieldDefinition field = null;
		int start = 0;
		int count = records.Count;
		for (int i = 0; i < count; i++)
		{
			SourceRecord record = records[i];
			matches = true;
			// Column tuples are checked from level 0, row tuples from their starting level.
			if (fields.bcxz() == FieldAxis.Cloumn)
			{
				start = 0;
			}
			else
			{
				start = tuple.butb();
			}
			for (int j = start; j < tuple.butf(); j++)
			{
				if (skipDataField && j == detailFieldIndex)
				{
					continue;
				}
				field = fields[j];
				if (tuple[j] < field.qdv().vzv() && field.qdq >= 0)
				{
					ItemValue item = field.qdv()[tuple[j]];
					// Calculated item levels are not checked, since their values come from
					// formulas.
					if (item.apzt())
					{
						continue;
					}
					// Grouped column fields match when the record's group value equals that of any
					// record cached on the tuple; a null group value on either side ends that
					// search without a match.
					if (field.qdj.ahoj != null && field.qdo == FieldAxis.Cloumn && field.qdj.ahoj.arda != -1)
					{
						int groupIndex = field.qdj.ahoj.arda;
						bool found = false;
						int tupleRecordCount = ((tuple.busx == null) ? 0 : tuple.busx.Count);
						for (int k = 0; k < tupleRecordCount; k++)
						{
							SourceRecord tupleRecord = tuple.busx[k];
							if (record.aahb[groupIndex] == null || tupleRecord.aahb[groupIndex] == null)
							{
								break;
							}
							if (record.aahb[groupIndex].obb(tupleRecord.aahb[groupIndex]))
							{
								found = true;
								break;
							}
						}
						if (!found)
						{
							matches = false;
						}
					}
					else
					{
						if (record.aahb[field.qdq] == null)
						{
							matches = false;
							break;
						}
						if (record.aahb[field.qdq].affa() != item.aqag())
						{
							matches = false;
							break;
						}
					}
				}
			}
			if (matches)
			{
				list.Add(record);
			}
		}
		return list;
	}

	/// <summary>
	/// Returns the records holding a shared-item value equal to itemIndex at sourceIndex and marks
	/// them taken. scanStart first skips the leading run of taken records: with taken [T, T, F,
	/// ...] the scan starts at 2.
	/// </summary>
	internal List<SourceRecord> TakeRecordsWithValue(List<SourceRecord> records, int sourceIndex, int itemIndex, bool[] taken)
	{
		List<SourceRecord> list = new List<SourceRecord>();
		int count = records.Count;
		int start = scanStart;
		for (int i = start; i < count; i++)
		{
			if (!taken[i])
			{
				break;
			}
			start++;
		}
		scanStart = start;
		for (int j = start; j < count; j++)
		{
			if (!taken[j])
			{
				SourceRecord record = records[j];
				ccs value = record.aahb[sourceIndex];
				if (value != null && value.obb() == app.SharedItem && value.affa() == itemIndex)
				{
					list.Add(record);
					taken[j] = true;
				}
			}
		}
		return list;
	}

	/// <summary>
	/// Returns the indexes of source items that belong to a group item. Empty labels match empty
	/// sources, dates are compared by the grouping's period, and numbers by the range parsed from
	/// the item's text.
	/// </summary>
	private MatchSet MatchGroupItems(ItemValue item, ibv sourceItems, edm grouping)
	{
		MatchSet result = new MatchSet();
		int itemIndex = item.apzi;
		string text = item.apzz();
		bool isEmpty = string.IsNullOrEmpty(text) || IsEmptyLabel(text);
		int count = sourceItems.Count;
		// An item at index 0 whose text starts with a fixed string also matches empty sources.
		bool matchesEmpty = itemIndex == 0 && text != null && text.StartsWith(StringTable.buhs(-1669474642));
		int year = -1;
		int rangeKind = -1;
		double lower = -1.0;
		double upper = -1.0;
		for (int i = 0; i < count; i++)
		{
			iee source = (iee)sourceItems[i];
			if (isEmpty)
			{
				if (source.ldl() == app.Empty)
				{
					result.uit(i);
				}
				continue;
			}
			if (source.ldl() == app.DateTime)
			{
				DateTime date = source.bprm();
				switch (grouping.ardd.xcy)
				{
				case hcq.QuarterYear:
				{
					// Quarter is month / 3 rounded up: May gives ceiling(1.67) = 2.
					int quarter = (int)Math.Ceiling((double)date.Month / 3.0);
					if (itemIndex == quarter)
					{
						result.uit(i);
					}
					break;
				}
				case hcq.MonthYear:
					if (itemIndex == date.Month)
					{
						result.uit(i);
					}
					break;
				case hcq.AllYear:
				{
					// The first and last group items are excluded from the year and day-of-year
					// groupings.
					if (itemIndex == 0 || itemIndex == grouping.ardc.Count - 1)
					{
						break;
					}
					if (year == -1)
					{
						// The year is read from the first four characters once fixed substrings
						// are removed, or from the last four when those are not accepted by
						// NameValidator.bqhp; it is parsed once and reused.
						text = text.Replace(StringTable.buhs(-1669474642), string.Empty).Replace(StringTable.buhs(-1669474623), string.Empty).Replace(StringTable.buhs(-1669522754), string.Empty);
						string yearText = text.Substring(0, 4);
						if (!NameValidator.bqhp(yearText))
						{
							yearText = text.Substring(text.Length - 4);
						}
						year = ColorFormatter.asti(yearText);
					}
					if (date.Year == year)
					{
						result.uit(i);
					}
					break;
				}
				case hcq.DayYear:
				{
					if (itemIndex == 0 || itemIndex == grouping.ardc.Count - 1)
					{
						break;
					}
					int day = date.DayOfYear;
					// Non-leap years shift days from day 60 on by one, so every date after
					// February maps to the same item as in a leap year: March 1 becomes 61 either
					// way.
					if (date.Year % 4 != 0 && day >= 60)
					{
						day++;
					}
					if (itemIndex == day)
					{
						result.uit(i);
					}
					break;
				}
				case hcq.HourDay:
					// Hour, minute and second items are offset by one, so hour 0 matches item 1.
					if (itemIndex != 0 && itemIndex != grouping.ardc.Count - 1 && date.Hour == itemIndex - 1)
					{
						result.uit(i);
					}
					break;
				case hcq.MinuteDay:
					if (itemIndex != 0 && itemIndex != grouping.ardc.Count - 1 && date.Minute == itemIndex - 1)
					{
						result.uit(i);
					}
					break;
				case hcq.SecondDay:
					if (itemIndex != 0 && itemIndex != grouping.ardc.Count - 1 && date.Second == itemIndex - 1)
					{
						result.uit(i);
					}
					break;
				}
				continue;
			}
			if (source.ldl() == app.Numeric)
			{
				double number = source.ldo();
				// The range is parsed from the text once: a '<' gives values below a lower bound,
				// a '-' gives a bounded range, and anything else gives values above an upper bound
				// read after the first character.
				if (rangeKind == -1)
				{
					if (text.IndexOf('<') != -1)
					{
						lower = ColorFormatter.astb(text.Substring(1));
						rangeKind = 0;
					}
					else if (text.IndexOf('-') != -1)
					{
						int dash = text.IndexOf('-');
						lower = ColorFormatter.astb(text.Substring(0, dash));
						upper = ColorFormatter.astb(text.Substring(dash + 1));
						rangeKind = 1;
					}
					else
					{
						upper = ColorFormatter.astb(text.Substring(1));
						rangeKind = 2;
					}
				}
				if (rangeKind == 0)
				{
					if (!(number >= lower))
					{
						result.uit(i);
					}
				}
				else if (rangeKind == 1)
				{
					// Bounded ranges include the lower bound and exclude the upper, so "10-20"
					// holds 10 up to just below 20; equal bounds match that value only, and the
					// upper bound is included for the last item, or for the item before it when
					// the last item's text starts with a fixed string.
					if (lower == upper)
					{
						if (number == lower)
						{
							result.uit(i);
						}
					}
					else if (number >= lower && number < upper)
					{
						result.uit(i);
					}
					else if (number == upper && itemIndex >= grouping.ardc.Count - 2)
					{
						if (itemIndex == grouping.ardc.Count - 1)
						{
							result.uit(i);
						}
						else if (itemIndex == grouping.ardc.Count - 2)
						{
							iee last = grouping.ardc[grouping.ardc.Count - 1];
							if (last.ldl() == app.Text && last.ldk().StartsWith(StringTable.buhs(-1669474623)))
							{
								result.uit(i);
							}
						}
					}
				}
				else if (!(number <= upper))
				{
					result.uit(i);
				}
			}
			else if (source.ldl() == app.Empty && matchesEmpty)
			{
				result.uit(i);
			}
		}
		return result;
	}

	/// <summary>
	/// True for an empty string or either of two fixed labels.
	/// </summary>
	private bool IsEmptyLabel(string text)
	{
		if ((text != null && text.Length == 0) || text == StringTable.buhs(-1669397111) || text == StringTable.buhs(-1669826344))
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Variant of MatchGroupItems that takes the item index separately, recomputes everything on
	/// each call, returns nothing for the ItemUnkown grouping and skips sources whose year cannot
	/// be parsed from the item text.
	/// </summary>
	private ArrayList MatchGroupItemIndexes(DateTime unused, int itemIndex, FieldDefinition field, ItemValue item)
	{
		ArrayList result = new ArrayList();
		int count = field.qdj.ahoe.Count;
		object value = item.aqae();
		bool isEmpty = value == null || IsEmptyLabel(value.ToString());
		string text = null;
		if (value != null)
		{
			text = value.ToString();
		}
		edm grouping = field.qdj.ahoj;
		if (grouping.ardf() == dn.ItemUnkown)
		{
			return result;
		}
		ayj range = grouping.ardd;
		for (int i = 0; i < count; i++)
		{
			iee source = (iee)field.qdj.ahoe[i];
			if (isEmpty)
			{
				if (source.ldl() == app.Empty)
				{
					result.Add(i);
				}
				continue;
			}
			if (source.ldl() == app.DateTime)
			{
				DateTime date = source.bprm();
				if (range.xcy == hcq.QuarterYear)
				{
					if (itemIndex == 1)
					{
						if (date.Month >= 1 && date.Month <= 3)
						{
							result.Add(i);
						}
					}
					else if (itemIndex == 2)
					{
						if (date.Month >= 4 && date.Month <= 6)
						{
							result.Add(i);
						}
					}
					else if (itemIndex == 3)
					{
						if (date.Month >= 7 && date.Month <= 9)
						{
							result.Add(i);
						}
					}
					else if (itemIndex == 4 && date.Month >= 10 && date.Month <= 12)
					{
						result.Add(i);
					}
				}
				else if (range.xcy == hcq.MonthYear)
				{
					if (itemIndex == date.Month)
					{
						result.Add(i);
					}
				}
				else if (range.xcy == hcq.AllYear)
				{
					int year = -1;
					try
					{
						year = ColorFormatter.asti(text.Substring(0, 4));
					}
					catch (Exception)
					{
						continue;
					}
					if (date.Year == year)
					{
						result.Add(i);
					}
				}
				else if (range.xcy == hcq.DayYear)
				{
					if (itemIndex != 0 && itemIndex != field.qdj.ahoj.ardc.Count - 1)
					{
						int day = date.DayOfYear;
						if (date.Year % 4 != 0 && day >= 60)
						{
							day++;
						}
						if (itemIndex == day)
						{
							result.Add(i);
						}
					}
				}
				else if (range.xcy == hcq.HourDay)
				{
					if (itemIndex != 0 && itemIndex != field.qdj.ahoj.ardc.Count - 1 && date.Hour == itemIndex - 1)
					{
						result.Add(i);
					}
				}
				else if (range.xcy == hcq.MinuteDay)
				{
					if (itemIndex != 0 && itemIndex != field.qdj.ahoj.ardc.Count - 1 && date.Minute == itemIndex - 1)
					{
						result.Add(i);
					}
				}
				else if (range.xcy == hcq.SecondDay && itemIndex != 0 && itemIndex != field.qdj.ahoj.ardc.Count - 1 && date.Second == itemIndex - 1)
				{
					result.Add(i);
				}
			}
			else
			{
				if (source.ldl() != app.Numeric)
				{
					continue;
				}
				double number = source.ldo();
				if (text.IndexOf('<') != -1)
				{
					double limit = ColorFormatter.astb(text.Substring(1));
					if (!(number >= limit))
					{
						result.Add(i);
					}
				}
				else if (text.IndexOf('-') != -1)
				{
					int dash = text.IndexOf('-');
					double lower = ColorFormatter.astb(text.Substring(0, dash));
					double upper = ColorFormatter.astb(text.Substring(dash + 1));
					if (lower == upper)
					{
						if (number == lower)
						{
							result.Add(i);
						}
					}
					else if (number >= lower && number < upper)
					{
						result.Add(i);
					}
					else if (number == upper && itemIndex >= grouping.ardc.Count - 2)
					{
						if (itemIndex == grouping.ardc.Count - 1)
						{
							result.Add(i);
						}
						else if (itemIndex == grouping.ardc.Count - 2)
						{
							iee last = grouping.ardc[grouping.ardc.Count - 1];
							if (last.ldl() == app.Text && last.ldk().StartsWith(StringTable.buhs(-1669474623)))
							{
								result.Add(i);
							}
						}
					}
				}
				else
				{
					double limit2 = ColorFormatter.astb(text.Substring(1));
					if (!(number <= limit2))
					{
						result.Add(i);
					}
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Buckets records by the shared-item index at sourceIndex; null and non-shared values are left
	/// out, and a negative index returns null.
	/// </summary>
	private static Hashtable GroupRecordsByValue(int sourceIndex, List<SourceRecord> records)
	{
		if (sourceIndex < 0)
		{
			return null;
		}
		Hashtable groups = new Hashtable();
		int count = records.Count;
		for (int i = 0; i < count; i++)
		{
			SourceRecord record = records[i];
			ccs value = record.aahb[sourceIndex];
			if (value == null)
			{
				continue;
			}
			if (value.obb() != app.SharedItem)
			{
				continue;
			}
			int key = value.affa();
			List<SourceRecord> list = groups[key] as List<SourceRecord>;
			if (list == null)
			{
				list = new List<SourceRecord>();
				groups[key] = list;
			}
			list.Add(record);
		}
		return groups;
	}

	/// <summary>
	/// Adds one child per visible item of the field at this level, each holding the records with
	/// that item, recurses into the children, drops children that end up without children, then
	/// applies filters and sorting.
	/// </summary>
	private void BuildAxisTree(LayoutData node, FieldList fields, int level, EvalContext evalContext)
	{
		FieldDefinition field = fields[level];
		bool showEmpty = field.qfg();
		if (!showEmpty)
		{
			// Items without records are still kept on one axis when the other axis has calculated
			// items, or at levels before this axis' first calculated field.
			if (fields.bcxz() == FieldAxis.Cloumn)
			{
				if (rowHasCalculatedItems || level < colCalculatedIndex)
				{
					showEmpty = true;
				}
			}
			else if (fields.bcxz() == FieldAxis.Row && (colHasCalculatedItems || level < rowCalculatedIndex))
			{
				showEmpty = true;
			}
		}
		bool isDataField = field.qen();
		PivotItemList items = field.qdv();
		int itemTotal = items.vzv();
		int[] order = null;
		if (field.qfj())
		{
			// The opposite-named sort arrays are crossed here, so each axis reads the orders
			// PrepareSortOrders stored for it.
			order = ((fields.bcxz() == FieldAxis.Row) ? ((colFieldKeys != null) ? colFieldKeys[level] : null) : ((rowFieldKeys != null) ? rowFieldKeys[level] : null));
		}
		bool isGrouped = field.qdj != null && field.qdj.ahoj != null;
		bool isSorted = order != null;
		int sourceIndex = field.qdm.qdq;
		if (isGrouped)
		{
			int groupIndex = field.qdj.ahoj.arda;
			// A grouped field buckets records by its group source index when that is not negative.
			if (groupIndex >= 0)
			{
				sourceIndex = groupIndex;
			}
		}
		List<SourceRecord> records = node.Items;
		if (records == null)
		{
			return;
		}
		Hashtable groups = GroupRecordsByValue(sourceIndex, records);
		for (int i = 0; i < itemTotal; i++)
		{
			// options.boxb.sxp() is called every 1000 items.
			if (i > 0 && i % 1000 == 0)
			{
				options.boxb.sxp();
			}
			int itemIndex = (isSorted ? order[i] : i);
			ItemValue item = items[itemIndex];
			if (item.apzp())
			{
				continue;
			}
			if (!item.apzx() || field.qfg())
			{
				// Data field items and calculated items do not select records, so their children
				// share the parent's record list.
				if (isDataField || (field.qdi && item.apzt()))
				{
					LayoutData child = new LayoutData();
					node.Extras.Add(child);
					child.bjfe = item;
					child.Index = itemIndex;
					child.Items = node.Items;
					continue;
				}
				List<SourceRecord> matching = null;
				int childIndex = itemIndex;
				if (isGrouped && field.qdj.ahoj.arda != -1)
				{
					matching = GetGroupRecords(field, item, groups);
				}
				else
				{
					if (sourceIndex < 0)
					{
						continue;
					}
					matching = (List<SourceRecord>)groups[item.apzi];
				}
				if ((matching == null || matching.Count == 0) && !showEmpty)
				{
					continue;
				}
				if (matching == null)
				{
					matching = new List<SourceRecord>();
				}
				LayoutData child2 = new LayoutData();
				node.Extras.Add(child2);
				child2.bjfe = item;
				child2.Index = childIndex;
				child2.Items = matching;
			}
		}
		int fieldCount = fields.bcya();
		for (int j = 0; j < node.Extras.Count; j++)
		{
			LayoutData child3 = (LayoutData)node.Extras[j];
			// Children with apzs(), without records, or on the last field are not expanded
			// further.
			if (child3.bjfe.apzs() || child3.Items == null || level + 1 == fieldCount)
			{
				continue;
			}
			BuildAxisTree(child3, fields, level + 1, evalContext);
			if (child3.Extras.Count == 0)
			{
				// A child whose subtree produced nothing is removed, and j steps back so the next
				// child is not skipped.
				node.Extras.RemoveAt(j--);
			}
		}
		ApplyFilters(node, evalContext, field);
		// Records flagged aahc by RemoveNode during filtering are removed from this node, so later
		// totals at this level exclude filtered items.
		for (int k = node.Items.Count - 1; k >= 0; k--)
		{
			if (node.Items[k].aahc)
			{
				node.Items.RemoveAt(k);
			}
		}
		// Sorting by a data field happens after filtering, so only the remaining children are
		// ordered.
		if (!isDataField && field.qfi())
		{
			int sortDataIndex = field.qfl();
			if (sortDataIndex >= 0 && sortDataIndex < dataFieldCount)
			{
				SortByDataField(node, field, sortDataIndex, evalContext);
			}
		}
	}

	/// <summary>
	/// Returns, and caches per field and item, the source item indexes a group item covers. For the
	/// ItemUnkown grouping, arde maps each source index to its group item, so arde [0, 1, 0, 2] and
	/// item 0 give {0, 2}. Otherwise matching runs against the field's own source items or those of
	/// the field at the group index.
	/// </summary>
	private MatchSet GetGroupMatches(FieldDefinition field, ItemValue item)
	{
		edm grouping = field.qdj.ahoj;
		int groupIndex = grouping.arda;
		int itemIndex = item.apzi;
		if (groupMatchCache == null)
		{
			groupMatchCache = new MatchSet[sheet.alft().bcya()][];
		}
		MatchSet[] cache = groupMatchCache[field.qdq];
		if (cache == null)
		{
			cache = new MatchSet[grouping.ardc.Count];
			groupMatchCache[field.qdq] = cache;
		}
		if (cache[itemIndex] != null)
		{
			return cache[itemIndex];
		}
		if (grouping.ardf() == dn.ItemUnkown)
		{
			MatchSet matches = new MatchSet();
			MatchSet mapping = grouping.arde;
			for (int i = 0; i < mapping.uis(); i++)
			{
				if (mapping[i] == itemIndex)
				{
					matches.uit(i);
				}
			}
			cache[itemIndex] = matches;
			return matches;
		}
		ibv sourceItems = field.qdj.ahoe;
		if (sourceItems == null || sourceItems.Count == 0)
		{
			sourceItems = sheet.alft()[groupIndex].qdj.ahoe;
		}
		MatchSet matches2 = MatchGroupItems(item, sourceItems, grouping);
		cache[itemIndex] = matches2;
		return matches2;
	}

	/// <summary>
	/// Joins the record buckets of every source item the group item covers.
	/// </summary>
	private List<SourceRecord> GetGroupRecords(FieldDefinition field, ItemValue item, Hashtable groups)
	{
		MatchSet matches = GetGroupMatches(field, item);
		List<SourceRecord> result = new List<SourceRecord>();
		int count = matches.uis();
		for (int i = 0; i < count; i++)
		{
			List<SourceRecord> list = (List<SourceRecord>)groups[matches[i]];
			if (list != null && list.Count != 0)
			{
				result.AddRange(list);
			}
		}
		return result;
	}

	/// <summary>
	/// Applies this field's own top filter, then the sheet filters aimed at it: label filters
	/// matched through qeo(), top or bottom filters and value filters through qdq.
	/// </summary>
	private void ApplyFilters(LayoutData node, EvalContext evalContext, FieldDefinition field)
	{
		if (field.qfo())
		{
			int dataIndex = field.qfr();
			if (dataIndex >= 0)
			{
				FieldDefinition dataField = sheet.alfr()[dataIndex];
				ApplyTopFilter(dataField, node, field.qfp(), field.qfq(), evalContext);
			}
		}
		if (sheet.alfu() == null || sheet.alfu().Count <= 0)
		{
			return;
		}
		int fieldIndex = field.qeo();
		int count = sheet.alfu().Count;
		for (int i = 0; i < count; i++)
		{
			esg filter = sheet.alfu()[i];
			int filteredIndex = filter.aujy;
			if (filter.aukk() <= dvy.CaptionNotBetween)
			{
				if (!field.qen() && filteredIndex == fieldIndex)
				{
					ApplyLabelFilter(filteredIndex, node, filter, evalContext);
				}
				continue;
			}
			int dataIndex2 = filter.auko();
			if (dataFieldCount == 0 || dataIndex2 < 0 || dataIndex2 >= dataFieldCount)
			{
				continue;
			}
			FieldDefinition dataField2 = sheet.alfr()[dataIndex2];
			CellReference condition = filter.aukj();
			if (filteredIndex != field.qdq)
			{
				continue;
			}
			if (filter.aujz == dvy.Top10 || filter.aujz == dvy.Bottom10)
			{
				auq conditions = condition.bonn;
				int conditionCount = conditions.Count;
				for (int j = 0; j < conditionCount; j++)
				{
					cjs entry = conditions.vwy(j);
					if (entry.afzs() != dym.Top10)
					{
						continue;
					}
					eub top = (eub)entry.afzr();
					bool fromTop = top.auuh();
					bool isPercent = top.auui();
					int limit = top.auuj();
					if (isPercent)
					{
						// A percent limit is taken from the count of all source records and kept
						// at least 1: 10% of 35 records gives 3.
						limit = limit * sourceRecords.Count / 100;
						if (limit == 0)
						{
							limit = 1;
						}
					}
					ApplyTopFilter(dataField2, node, fromTop, limit, evalContext);
					break;
				}
			}
			else if (ezc.avxy(filter.aujz))
			{
				ApplyValueFilter(dataField2, node, condition, evalContext);
			}
		}
	}

	private Cell[] GetPageFieldCells(CellAreaBounds area, int index)
	{
		int position = (index + 1) % sheet.alhj();
		int line = (index + 1) / sheet.alhj();
		int row = area.avcf;
		int column = area.avch;
		if (sheet.alij() == 0)
		{
			if (position > 0)
			{
				row += position - 1;
			}
			else
			{
				row = area.avcg;
			}
			if (line > 0)
			{
				column += line * 3;
				if (position == 0)
				{
					column -= 3;
				}
			}
		}
		else
		{
			if (line > 0)
			{
				row += line;
				if (position == 0)
				{
					row--;
				}
			}
			if (position > 0)
			{
				column += (position - 1) * 3;
			}
			else
			{
				column = area.avci - 1;
			}
		}
		return new Cell[2]
		{
			grid[row, column],
			grid[row, column + 1]
		};
	}

	/// <summary>
	/// Writes each page field's caption, then its value: the single item, allItemsText when every
	/// item is included, the one chosen item, or multipleItemsText.
	/// </summary>
	private void WritePageFields()
	{
		int count = sheet.alfq().bcya();
		if (itemCount == 0)
		{
			return;
		}
		Cell cell = null;
		for (int i = 0; i < count; i++)
		{
			Cell[] cells = GetPageFieldCells(pageRange, i);
			FieldDefinition field = sheet.alfq()[i];
			int itemTotal = field.qdv().vzv();
			cell = cells[0];
			if (cell != null)
			{
				if (field.qes() != null && field.qes().Length > 0)
				{
					cell.akxh(field.qes());
				}
				else
				{
					cell.akxh(field.qeq());
				}
				ApplyPageStyle(cell, i, 0);
			}
			// A field with qfd(), selection 32765 and more than one item gets qem(true).
			if (field.qfd() && field.qfy() == 32765 && field.qdv().vzv() > 1)
			{
				field.qem(true);
			}
			if (field.qfb() && itemTotal == 1)
			{
				cell = cells[1];
				if (cell != null)
				{
					ItemValue item = field.qdv()[0];
					object value = GetItemValue(item);
					cell.akxd(value);
					CellFormat format = BuildCellStyle(styles, field, item);
					if (value is DateTime || !format.bllw().Equals(string.Empty) || format.blls() != 0)
					{
						cell.akxd(format);
					}
					ApplyPageStyle(cell, i, 1);
				}
				continue;
			}
			if (((field.qfy() == 32765 && !field.qfb()) || field.qfb()) && itemTotal == field.qgk())
			{
				cell = cells[1];
				if (cell == null)
				{
					continue;
				}
				cell.akxh(allItemsText);
				ApplyPageStyle(cell, i, 1);
				continue;
			}
			// A single-select field shows its selected item, and a multi-select field whose item
			// count minus vzw() is 1 shows its first item without apzp().
			if (!field.qfb() || (field.qfb() && itemTotal - field.qdv().vzw() == 1))
			{
				cell = cells[1];
				ItemValue selected = null;
				if (field.qfb())
				{
					for (int j = 0; j < itemTotal; j++)
					{
						if (!field.qdv()[j].apzp())
						{
							selected = field.qdv()[j];
							break;
						}
					}
				}
				else
				{
					if (field.qfy() == 32765)
					{
						cell.akxh(multipleItemsText);
						ApplyPageStyle(cell, i, 1);
						continue;
					}
					selected = field.qdv()[field.qfy()];
				}
				object value2 = GetItemValue(selected);
				cell.akxd(value2);
				CellFormat format2 = BuildCellStyle(styles, field, selected);
				if (value2 is DateTime || !format2.bllw().Equals(string.Empty) || format2.blls() != 0)
				{
					cell.akxd(format2);
				}
				ApplyPageStyle(cell, i, 1);
			}
			else if (field.qfb())
			{
				cell = cells[1];
				if (cell != null)
				{
					cell.akxh(multipleItemsText);
					ApplyPageStyle(cell, i, 1);
				}
			}
		}
	}

	/// <summary>
	/// Computes sort orders for fields sorted by qfi() and qfj(); the arrays are sized to the
	/// larger of the field count and the source field count.
	/// </summary>
	private void PrepareSortOrders()
	{
		if (sourceFieldFlags == null)
		{
			return;
		}
		for (int i = 0; i < colFieldCount; i++)
		{
			FieldDefinition field = sheet.alfo()[i];
			if (field.qfi() && field.qfj() && !field.qen())
			{
				if (rowFieldKeys == null)
				{
					int size = Math.Max(colFieldCount, sourceFieldFlags.Length);
					rowFieldKeys = new int[size][];
				}
				rowFieldKeys[i] = GetSortOrder(field, field.qdh.vzu, false);
			}
		}
		for (int j = 0; j < rowFieldCount; j++)
		{
			FieldDefinition field2 = sheet.alfp()[j];
			if (field2.qfi() && field2.qfj())
			{
				if (colFieldKeys == null)
				{
					int size2 = Math.Max(rowFieldCount, sourceFieldFlags.Length);
					colFieldKeys = new int[size2][];
				}
				colFieldKeys[j] = GetSortOrder(field2, field2.qdh.vzu, false);
			}
		}
	}

	/// <summary>
	/// Column and row trees are built from all filtered records; Items is cleared on each root
	/// afterwards so the root keeps no reference to the list.
	/// </summary>
	internal void BuildAxisTrees(EvalContext evalContext)
	{
		if (colFieldCount != 0)
		{
			colRoot = new LayoutData();
			colRoot.Items = sourceRecords;
			BuildAxisTree(colRoot, sheet.alfo(), 0, evalContext);
			colRoot.Items = null;
		}
		if (rowFieldCount != 0)
		{
			rowRoot = new LayoutData();
			rowRoot.Items = sourceRecords;
			BuildAxisTree(rowRoot, sheet.alfp(), 0, evalContext);
			rowRoot.Items = null;
		}
	}

	/// <summary>
	/// Returns item indexes in sorted order, or null for fields with source index -2 or 65534.
	/// Texts equal to fixed names get ranks that the fre comparer uses; one name ranks 30 instead
	/// of 18 once a marked name appeared earlier in the list. Items with no value and no apzh are
	/// placed first when ascending and last when descending.
	/// </summary>
	internal static int[] GetSortOrder(FieldDefinition field, ArrayList items, bool useCaption)
	{
		if (field.qdq == -2 || field.qdq == 65534)
		{
			return null;
		}
		bool descending = field.qfk();
		int count = items.Count;
		int[] order = new int[count];
		int missingIndex = -1;
		Hashtable ranks = new Hashtable();
		bool hasMarkedNames = false;
		for (int i = 0; i < count; i++)
		{
			ItemValue item = (ItemValue)items[i];
			string text = (useCaption ? item.apzm : item.aqae()) as string;
			if (text == null)
			{
				continue;
			}
			string upper = text.ToUpper();
			if (upper == StringTable.buhs(-1669826330))
			{
				ranks.Add(text, 0);
			}
			else if (upper == StringTable.buhs(-1669826320))
			{
				ranks.Add(text, 1);
			}
			else if (upper == StringTable.buhs(-1669826546))
			{
				ranks.Add(text, 2);
			}
			else if (upper == StringTable.buhs(-1669826536))
			{
				ranks.Add(text, 3);
			}
			else if (upper == StringTable.buhs(-1669826526))
			{
				ranks.Add(text, 4);
			}
			else if (upper == StringTable.buhs(-1669826516))
			{
				ranks.Add(text, 5);
			}
			else if (upper == StringTable.buhs(-1669826506))
			{
				ranks.Add(text, 6);
			}
			else if (upper == StringTable.buhs(-1669826140))
			{
				ranks.Add(text, 7);
			}
			else if (upper == StringTable.buhs(-1669826125))
			{
				ranks.Add(text, 8);
			}
			else if (upper == StringTable.buhs(-1669826088))
			{
				ranks.Add(text, 9);
			}
			else if (upper == StringTable.buhs(-1669826302))
			{
				ranks.Add(text, 10);
			}
			else if (upper == StringTable.buhs(-1669826270))
			{
				ranks.Add(text, 11);
			}
			else if (upper == StringTable.buhs(-1669826114))
			{
				ranks.Add(text, 12);
			}
			else if (upper == StringTable.buhs(-1669826253))
			{
				ranks.Add(text, 13);
			}
			else if (upper == StringTable.buhs(-1669826074))
			{
				ranks.Add(text, 14);
			}
			else if (upper == StringTable.buhs(-1669826240))
			{
				ranks.Add(text, 15);
			}
			else if (upper == StringTable.buhs(-1669826193))
			{
				ranks.Add(text, 16);
			}
			else if (upper == StringTable.buhs(-1669826181))
			{
				ranks.Add(text, 17);
			}
			else if (upper == StringTable.buhs(-1669826486))
			{
				ranks.Add(text, hasMarkedNames ? 30 : 18);
			}
			else if (upper == StringTable.buhs(-1669824889))
			{
				ranks.Add(text, 19);
			}
			else if (upper == StringTable.buhs(-1669824880))
			{
				ranks.Add(text, 20);
			}
			else if (upper == StringTable.buhs(-1669826099))
			{
				ranks.Add(text, 21);
			}
			else if (upper == StringTable.buhs(-1669826286))
			{
				ranks.Add(text, 22);
			}
			else if (upper == StringTable.buhs(-1669826060))
			{
				ranks.Add(text, 23);
			}
			else if (upper == StringTable.buhs(-1669826223))
			{
				ranks.Add(text, 24);
			}
			else if (upper == StringTable.buhs(-1669826210))
			{
				ranks.Add(text, 25);
			}
			else if (upper == StringTable.buhs(-1669826310))
			{
				hasMarkedNames = true;
				ranks.Add(text, 26);
			}
			else if (upper == StringTable.buhs(-1669826476))
			{
				hasMarkedNames = true;
				ranks.Add(text, 27);
			}
			else if (upper == StringTable.buhs(-1669826466))
			{
				hasMarkedNames = true;
				ranks.Add(text, 28);
			}
			else if (upper == StringTable.buhs(-1669826456))
			{
				hasMarkedNames = true;
				ranks.Add(text, 29);
			}
			else if (upper == StringTable.buhs(-1669826556))
			{
				hasMarkedNames = true;
				ranks.Add(text, 31);
			}
			else if (upper == StringTable.buhs(-1669826446))
			{
				hasMarkedNames = true;
				ranks.Add(text, 32);
			}
			else if (upper == StringTable.buhs(-1669826436))
			{
				hasMarkedNames = true;
				ranks.Add(text, 33);
			}
			else if (upper == StringTable.buhs(-1669826170))
			{
				hasMarkedNames = true;
				ranks.Add(text, 34);
			}
			else if (upper == StringTable.buhs(-1669826496))
			{
				hasMarkedNames = true;
				ranks.Add(text, 35);
			}
			else if (upper == StringTable.buhs(-1669826160))
			{
				hasMarkedNames = true;
				ranks.Add(text, 36);
			}
			else if (upper == StringTable.buhs(-1669826150))
			{
				hasMarkedNames = true;
				ranks.Add(text, 37);
			}
		}
		SortedList sorted = new SortedList(new fre(descending, ranks));
		for (int j = 0; j < count; j++)
		{
			ItemValue item2 = (ItemValue)items[j];
			object key = (useCaption ? item2.apzm : item2.aqae());
			if (key != null)
			{
				sorted.Add(key, j);
			}
			else if (item2.apzh == null)
			{
				missingIndex = j;
			}
		}
		int position = 0;
		if (!descending && missingIndex >= 0)
		{
			order[position++] = missingIndex;
		}
		IEnumerator enumerator = sorted.Values.GetEnumerator();
		while (enumerator.MoveNext())
		{
			order[position++] = (int)enumerator.Current;
		}
		if (descending && missingIndex >= 0)
		{
			order[position++] = missingIndex;
		}
		return order;
	}

	/// <summary>
	/// Computes each child's displayed value, lets the ahq selector keep the top or bottom limit
	/// entries, and removes the other children, walking backward so removals do not shift unvisited
	/// indexes.
	/// </summary>
	private void ApplyTopFilter(FieldDefinition dataField, LayoutData node, bool fromTop, int limit, EvalContext evalContext)
	{
		ahq selector = new ahq(fromTop, limit);
		int count = node.Extras.Count;
		for (int i = 0; i < count; i++)
		{
			LayoutData child = (LayoutData)node.Extras[i];
			IPdfValue value = ComputeValue(child.Items, dataField, -1, -1);
			value = ApplyDisplayRules(value);
			selector.tfv(value.odm(evalContext), child.Index);
		}
		Hashtable kept = selector.tfw();
		for (int j = node.Extras.Count - 1; j >= 0; j--)
		{
			LayoutData child2 = (LayoutData)node.Extras[j];
			if (kept[child2.Index] == null)
			{
				RemoveNode(node, child2, j);
			}
		}
	}

	/// <summary>
	/// Removes every child whose item value satisfies the filter condition.
	/// </summary>
	private void ApplyLabelFilter(int fieldIndex, LayoutData node, esg filter, EvalContext evalContext)
	{
		CellReference condition = filter.auke;
		int count = node.Extras.Count;
		for (int i = count - 1; i >= 0; i--)
		{
			LayoutData child = (LayoutData)node.Extras[i];
			object value = ((child.bjfe == null) ? null : child.bjfe.aqae());
			if (condition.bons(value))
			{
				RemoveNode(node, child, i);
			}
		}
	}

	/// <summary>
	/// Flags the child's records with aahc before removing it, so BuildAxisTree also drops them
	/// from the parent's record list.
	/// </summary>
	private void RemoveNode(LayoutData parent, LayoutData child, int index)
	{
		if (child.Items != null)
		{
			int count = child.Items.Count;
			for (int i = 0; i < count; i++)
			{
				child.Items[i].aahc = true;
			}
		}
		parent.Extras.RemoveAt(index);
	}

	/// <summary>
	/// Removes every child whose displayed data value satisfies the condition, walking backward for
	/// the same reason as ApplyTopFilter.
	/// </summary>
	private void ApplyValueFilter(FieldDefinition dataField, LayoutData node, CellReference condition, EvalContext evalContext)
	{
		for (int i = node.Extras.Count - 1; i >= 0; i--)
		{
			LayoutData child = (LayoutData)node.Extras[i];
			IPdfValue value = ComputeValue(child.Items, dataField, -1, -1);
			value = ApplyDisplayRules(value);
			object result = value.odm(evalContext);
			if (condition.bons(result))
			{
				RemoveNode(node, child, i);
			}
		}
	}
}

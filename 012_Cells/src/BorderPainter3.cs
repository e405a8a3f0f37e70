/*
 * Builds per-cell formatting for a pivot-style table on a worksheet. Row and column positions are
 * first encoded as marker strings. Those markers are then resolved into indexes into a shared
 * format collection, and the merged styles are finally written into the sheet's cells. Initial
 * copies its inputs from the host builder, and BuildLabels walks the row and column item trees to
 * fill rowLabels and columnLabels. InitializeFormatTables creates the format collection and the
 * offset grids. ApplyFieldFormats reads the labels to choose a field for each cell, and
 * ApplyFormats applies the resolved entries. The label tables and their cursors are shared
 * instance state, so labels only carry meaning after BuildLabels has filled them.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal sealed partial class BorderPainter3
{
	[Tracked]
	private SheetGraphic layout;
	[Tracked]
	private Worksheet2 cells;
	[Tracked]
	private Worksheet3 parseContext;
	[Tracked]
	private Workbook3 context;
	[Tracked]
	private CellBinding rootSegment;
	[Tracked]
	private CellBinding auxRootSegment;
	/// <summary>
	/// Set by InitializeFormatTables whenever bandCount is positive; it gates the page-band pass in
	/// ApplyFieldFormats.
	/// </summary>
	private bool hasExtraBands;
	private int rowCount;
	private int columnCount;
	/// <summary>
	/// Same shape as layout.CellOffsets and filled with -1 by InitializeFormatTables.
	/// </summary>
	private int[,] borderIndexes;
	private int[,] bandIndex;
	private int keyCursor;
	private int altKeyCursor;
	private LayoutMode axis;
	private int anchor;
	internal bool isSuspended;
	private List<DataRow2> columnHeaders;
	private List<DataRow2> colBands;
	private List<DataRow2> rowBandsCopy;
	private List<DataRow2> colBandsCopy;
	private int leadingCount;
	private int trailingCount;
	private int spanOffset;
	private int bandCount;
	[Tracked]
	private ChartSeriesBuilder offsetTable;
	private bool columnPhase;
	private bool frozenRowsEnd;
	private bool frozenColumns;
	private bool frozenColumnsEnd;

	/// <summary>
	/// Keyed by boxed int position counted from the first data row, with marker strings as values.
	/// After trimming, some keys may be absent, so lookups can return null.
	/// </summary>
	private Hashtable rowLabels = new Hashtable();
	/// <summary>
	/// Receives the row key of each non-leaf item whose area IsSingle; BuildLabels does not reset
	/// it.
	/// </summary>
	private ArrayList singleRowKeys = new ArrayList();
	private Hashtable columnLabels = new Hashtable();

	internal BorderPainter3(ChartSeriesBuilder host)
	{
		offsetTable = host;
		Initial();
	}

	internal static int DefaultLimit = 50;

	/// <summary>
	/// Copies references and counts from the host. columnHeaders and rowBandsCopy both hold the
	/// host's Fields list, and colBands and colBandsCopy both hold ColumnSources. Calling it again
	/// re-reads the scalar values such as counts, anchor and mode.
	/// </summary>
	internal void Initial()
	{
		layout = offsetTable.Layout;
		rootSegment = offsetTable.LeftRoot;
		auxRootSegment = offsetTable.RightRoot;
		cells = offsetTable.Cells;
		parseContext = offsetTable.Sheet;
		context = offsetTable.Environment;
		anchor = offsetTable.Anchor;
		axis = offsetTable.Mode;
		isSuspended = offsetTable.IsEmpty;
		columnHeaders = offsetTable.Fields;
		colBands = offsetTable.ColumnSources;
		leadingCount = offsetTable.RowCount;
		trailingCount = offsetTable.ColumnCount;
		spanOffset = offsetTable.BranchCount;
		bandCount = offsetTable.RowCount2;
		rowBandsCopy = offsetTable.Fields;
		colBandsCopy = offsetTable.ColumnSources;
	}

	/// <summary>
	/// Clears the settings' format list and restarts both cursors at zero with fresh tables. The
	/// row labels are trimmed before the column pass, which uses its own cursor and table.
	/// </summary>
	internal void BuildLabels()
	{
		context.GetSettings().Formats.Clear();
		keyCursor = 0;
		altKeyCursor = 0;
		rowLabels = new Hashtable();
		columnLabels = new Hashtable();
		CollectRowLabels(rootSegment, layout.RowFields(), 0);
		TrimBlankMarkers();
		CollectColumnLabels(auxRootSegment, layout.ColumnFields(), 0);
	}

	/// <summary>
	/// Applies only when the row fields report IsCollapsible. Removing an entry leaves a gap
	/// instead of renumbering, so every remaining key still matches its row offset.
	/// </summary>
	private void TrimBlankMarkers()
	{
		if (layout.RowFields().IsCollapsible())
		{
			int last = rowLabels.Count - 1;
			for (int i = 0; i < last; i++)
			{
				// A blank marker at i is dropped when the next entry neither starts with the
				// row-label prefix nor equals the grand-total marker. In that case the blank is
				// not followed by another item row.
				if (!((string)rowLabels[i + 1]).StartsWith(StringPool.Lookup(-188060752))
					&& (string)rowLabels[i + 1] != StringPool.Lookup(-188060787)
					&& (string)rowLabels[i] == StringPool.Lookup(-187869779))
				{
					rowLabels.Remove(i);
				}
			}
			// A blank marker in the final position is always dropped.
			if ((string)rowLabels[last] == StringPool.Lookup(-187869779))
			{
				rowLabels.Remove(last);
			}
		}
	}

	/// <summary>
	/// Depth-first walk that writes one label per output row at keyCursor. A child shares its
	/// parent's key unless the parent field IsOutline, and a repeated write appends the separator
	/// and level. For example, with two tabular fields, the first child writes prefix+"1" without
	/// advancing, then its leaf writes prefix+"1"+separator+"2" and keyCursor becomes 1. On return,
	/// level 0 emits grand-total markers and deeper levels emit subtotal and blank markers.
	/// </summary>
	private void CollectRowLabels(CellBinding parent, CacheItemStore fields, int level)
	{
		if (parent == null || parent.Children == null || parent.Children.Count == 0)
			return;

		for (int i = 0; i < parent.Children.Count; i++)
		{
			CellBinding child = (CellBinding)parent.Children[i];
			// One-based level number of the child, appended to the marker.
			string nextLevel = (level + 1).ToString();

			// Leaf level: the label is completed here and the cursor moves on to the next row.
			if (level + 1 == fields.GetDepth())
			{
				string s = (string)rowLabels[keyCursor];
				if (s != null && s.StartsWith(StringPool.Lookup(-188060775)))
				{
					rowLabels[keyCursor] = s + StringPool.Lookup(-187705453) + nextLevel;
				}
				else
				{
					rowLabels[keyCursor] = StringPool.Lookup(-188060775) + nextLevel;
				}
				keyCursor++;
			}
			else if (child.Area.IsSingle())
			{
				// A non-leaf item whose area IsSingle is not descended into. It gets a label row
				// of its own, is recorded in singleRowKeys, and may be followed by a blank marker.
				string rowInd = (string)rowLabels[keyCursor];
				if (rowInd != null && rowInd.StartsWith(StringPool.Lookup(-188060775)))
				{
					rowLabels[keyCursor] = rowInd + StringPool.Lookup(-187705453) + nextLevel;
				}
				else
				{
					rowLabels[keyCursor] = StringPool.Lookup(-188060775) + nextLevel;
				}
				singleRowKeys.Add(keyCursor);
				keyCursor++;
				if (fields[level].InsertBlankRow())
				{
					rowLabels[keyCursor] = StringPool.Lookup(-187869779);
					keyCursor++;
				}
			}
			else
			{
				ColumnInfo5 field = fields[level];
				string state = (string)rowLabels[keyCursor];
				if (state != null && state.StartsWith(StringPool.Lookup(-188060775)))
				{
					rowLabels[keyCursor] = state + StringPool.Lookup(-187705453) + nextLevel;
				}
				else
				{
					rowLabels[keyCursor] = StringPool.Lookup(-188060775) + nextLevel;
				}
				// Outline fields put the parent on its own row before its children, while other
				// layouts let the first child merge into the parent's row.
				if (field.IsOutline())
				{
					keyCursor++;
				}
				CollectRowLabels(child, fields, level + 1);
			}
		}

		// Grand-total rows: along the row axis there is one per data field (spanOffset), and only
		// when leadingCount exceeds 1. Otherwise exactly one grand-total row is added.
		if (level == 0)
		{
			if (layout.HasRowGrandTotal())
			{
				if (axis == LayoutMode.Row)
				{
					if (leadingCount > 1)
					{
						for (int i = 0; i < spanOffset; i++)
						{
							rowLabels[keyCursor] = StringPool.Lookup(-188060787);
							keyCursor++;
						}
					}
				}
				else
				{
					rowLabels[keyCursor] = StringPool.Lookup(-188060787);
					keyCursor++;
				}
			}
		}
		else if (level + 1 <= fields.GetDepth())
		{
			// fields[level - 1] is the field whose item owned the children just walked, so its
			// settings decide whether a subtotal follows them.
			ColumnInfo5 parentField = fields[level - 1];
			if (!parentField.SubtotalsHidden())
			{
				if (axis == LayoutMode.Row)
				{
					// Along the row axis, subtotal rows are emitted once per data field, and only
					// when at least one of these three conditions holds; otherwise none are added.
					// Outside the row axis, a single subtotal row is added for tabular fields or
					// for outline fields that show subtotals at the bottom.
					bool beforeActive = fields.GetDepth() > 2 && !parentField.SubtotalsHidden()
						&& layout.ActiveFieldItem() != null
						&& parentField.GetPosition() < layout.ActiveFieldItem().GetPosition()
						&& (layout.ActiveFieldItem().GetPosition() != fields.GetDepth() - 1
							|| layout.ActiveFieldItem().GetPosition() == fields.GetDepth() - 1 && parentField.GetPosition() < fields.GetDepth() - 2);
					bool tabularBeforeField = !parentField.IsOutline() && !parentField.SubtotalsHidden()
						&& parentField.GetPosition() + 1 < fields.GetDepth()
						&& !fields[parentField.GetPosition() + 1].IsDataField();
					bool outlineBottomBeforeField = parentField.IsOutline() && !parentField.ShowSubtotalAtTop()
						&& parentField.GetPosition() + 1 < fields.GetDepth()
						&& !fields[parentField.GetPosition() + 1].IsDataField();
					if (beforeActive | tabularBeforeField | outlineBottomBeforeField)
					{
						for (int i = 0; i < spanOffset; i++)
						{
							rowLabels[keyCursor] = StringPool.Lookup(-188061077) + level.ToString();
							keyCursor++;
						}
					}
				}
				else if (parentField.IsOutline() && !parentField.ShowSubtotalAtTop() || !parentField.IsOutline())
				{
					rowLabels[keyCursor] = StringPool.Lookup(-188061077) + level.ToString();
					keyCursor++;
				}
			}
			// Checking the previous key keeps a blank marker from being written twice in a row
			// when nested levels each request one.
			if (parentField.InsertBlankRow() && !parentField.IsDataField())
			{
				string previous = (string)rowLabels[keyCursor - 1];
				if (previous == null || previous != StringPool.Lookup(-187869779))
				{
					rowLabels[keyCursor] = StringPool.Lookup(-187869779);
					keyCursor++;
				}
			}
		}
	}

	/// <summary>
	/// Mirror of CollectRowLabels for the column tree, using altKeyCursor and the column prefixes.
	/// It differs in two ways: single-area items add no blank marker, and along the column axis the
	/// subtotal count depends on the field position relative to anchor.
	/// </summary>
	private void CollectColumnLabels(CellBinding parent, CacheItemStore fields, int level)
	{
		if (parent == null || parent.Children == null || parent.Children.Count == 0)
			return;

		for (int i = 0; i < parent.Children.Count; i++)
		{
			CellBinding child = (CellBinding)parent.Children[i];
			string nextLevel = (level + 1).ToString();

			if (level + 1 == fields.GetDepth())
			{
				string s = (string)columnLabels[altKeyCursor];
				if (s != null && s.StartsWith(StringPool.Lookup(-188061115)))
				{
					columnLabels[altKeyCursor] = s + StringPool.Lookup(-187705453) + nextLevel;
				}
				else
				{
					columnLabels[altKeyCursor] = StringPool.Lookup(-188061115) + nextLevel;
				}
				altKeyCursor++;
			}
			else if (child.Area.IsSingle())
			{
				string colInd = (string)columnLabels[altKeyCursor];
				if (colInd != null && colInd.StartsWith(StringPool.Lookup(-188061115)))
				{
					columnLabels[altKeyCursor] = colInd + StringPool.Lookup(-187705453) + nextLevel;
				}
				else
				{
					columnLabels[altKeyCursor] = StringPool.Lookup(-188061115) + nextLevel;
				}
				altKeyCursor++;
			}
			else
			{
				string state = (string)columnLabels[altKeyCursor];
				if (state != null && state.StartsWith(StringPool.Lookup(-188061115)))
				{
					columnLabels[altKeyCursor] = state + StringPool.Lookup(-187705453) + nextLevel;
				}
				else
				{
					columnLabels[altKeyCursor] = StringPool.Lookup(-188061115) + nextLevel;
				}
				CollectColumnLabels(child, fields, level + 1);
			}
		}

		if (level == 0)
		{
			if (layout.HasColumnGrandTotal())
			{
				if (axis == LayoutMode.Column)
				{
					if (trailingCount > 1)
					{
						for (int i = 0; i < spanOffset; i++)
						{
							columnLabels[altKeyCursor] = StringPool.Lookup(-188061104);
							altKeyCursor++;
						}
					}
				}
				else
				{
					columnLabels[altKeyCursor] = StringPool.Lookup(-188061104);
					altKeyCursor++;
				}
			}
		}
		else if (level + 1 <= fields.GetDepth())
		{
			ColumnInfo5 parentField = fields[level - 1];
			if (!parentField.SubtotalsHidden())
			{
				if (axis == LayoutMode.Column)
				{
					// For example, with anchor 2, fields at positions 1 and 2 get no subtotal
					// column. Position 0 gets spanOffset columns, and position 3 gets one.
					if (parentField.GetPosition() - anchor != -1 && parentField.GetPosition() != anchor)
					{
						if (parentField.GetPosition() < anchor)
						{
							for (int i = 0; i < spanOffset; i++)
							{
								columnLabels[altKeyCursor] = StringPool.Lookup(-188061143) + level.ToString();
								altKeyCursor++;
							}
						}
						else
						{
							columnLabels[altKeyCursor] = StringPool.Lookup(-188061143) + level.ToString();
							altKeyCursor++;
						}
					}
				}
				else
				{
					columnLabels[altKeyCursor] = StringPool.Lookup(-188061143) + level.ToString();
					altKeyCursor++;
				}
			}
		}
	}

	/// <summary>
	/// Clears the settings' formats, then applies layout.Outline entries to every cell in the
	/// Left..Right by Top..Bottom range, followed by two cells per page band. The offset grids must
	/// already hold valid indexes into layout.Outline.
	/// </summary>
	internal void ApplyFormats()
	{
		context.GetSettings().Formats.Clear();
		if (layout.CellOffsets != null)
		{
			for (int row = layout.Left; row <= layout.Right; row++)
			{
				for (int col = layout.Top; col <= layout.Bottom; col++)
				{
					ApplyCellFormat(row, col);
				}
			}
		}
		if (layout.RowOffsets != null && bandCount > 0)
		{
			for (int band = 0; band < bandCount; band++)
			{
				for (int side = 0; side < 2; side++)
				{
					ApplyBandFormat(band, side);
				}
			}
		}
	}

	private void ApplyBandFormat(int band, int side)
	{
		// Band rows sit just above the table. For example, with Left 5 and bandCount 2, band 0
		// lands on row 2 and band 1 on row 3, so row 4 stays free. Each band uses columns Top and
		// Top+1.
		CellEditor cell = cells.GetCell(layout.Left - 1 - bandCount + band, layout.Top + side, false);
		CellFormat7 format = new CellFormat7(context);
		CellFormat7 source = layout.Outline[layout.RowOffsets[band, side]];
		format.CopyFrom(source, null);
		// The stored entry is copied into a fresh format first so that merging with the cell's
		// existing style leaves the shared collection entry unchanged.
		CellFormatMerger.MergeFormatting(format, cell.GetStyleCopy());
		cell.ApplyStyleInternal(format);
	}

	private void ApplyCellFormat(int row, int column)
	{
		CellEditor cell = cells.GetCell(row, column, false);
		CellFormat7 format = new CellFormat7(context);
		CellFormat7 source = layout.Outline[layout.CellOffsets[row - layout.Left, column - layout.Top]];
		format.CopyFrom(source, null);
		CellFormatMerger.MergeFormatting(format, cell.GetStyleCopy());
		cell.ApplyStyleInternal(format);
	}

	/// <summary>
	/// Creates a new format collection seeded with built-in format 15. The new offset arrays start
	/// zeroed, so until they are overwritten they index the first entry of that collection. For
	/// example, Left 3 and Right 7 give rowCount 5.
	/// </summary>
	private void InitializeFormatTables()
	{
		layout.Outline = new BorderFormatCollection(context);
		CellFormat7 defaultFormat = new CellFormat7(context);
		defaultFormat.CopyFromBuiltin(context, 15);
		layout.Outline.AddBorder(defaultFormat);

		hasExtraBands = bandCount > 0;
		if (hasExtraBands)
		{
			layout.RowOffsets = new int[bandCount, 2];
			bandIndex = new int[bandCount, 2];
			for (int band = 0; band < bandCount; band++)
			{
				for (int side = 0; side < 2; side++)
				{
					bandIndex[band, side] = -1;
				}
			}
		}

		rowCount = layout.Right - layout.Left + 1;
		columnCount = layout.Bottom - layout.Top + 1;
		layout.CellOffsets = new int[rowCount, columnCount];
		borderIndexes = new int[rowCount, columnCount];
		for (int row = 0; row < rowCount; row++)
		{
			for (int col = 0; col < columnCount; col++)
			{
				borderIndexes[row, col] = -1;
			}
		}
	}

	/// <summary>
	/// Resolves a format index for each cell. Row labels select the field for header columns, and
	/// column labels select the header rows. Data fields are then cycled across the data block, and
	/// page fields are applied to the bands. Each step builds a format from the cell's current
	/// offset, layers the field's style and number format over it, and stores the FindOrAddBorder
	/// index. Later passes therefore build on the results of earlier ones.
	/// </summary>
	private void ApplyFieldFormats()
	{
		int dataRowStart = layout.DataLeft - layout.Left;
		int lastRow = rowCount - 1;
		int column = 0;
		if (layout.CellOffsets.Length == 0)
			return;

		for (int row = dataRowStart; row <= lastRow; row++)
		{
			string label = (string)rowLabels[row - dataRowStart];
			if (label == null)
				continue;

			if (label.StartsWith(StringPool.Lookup(-188060775)))
			{
				// Skips a fixed 11-character lead, then splits the remainder on '+' to get the
				// one-based levels packed into the label by CollectRowLabels.
				int[] levels = ParseIndices(label.Substring(11).Split(new char[] { '+' }));
				for (int i = 0; i < levels.Length; i++)
				{
					ColumnInfo5 field = layout.RowFields()[levels[i] - 1];
					if (!field.IsDataField())
					{
						// The target column for a level comes from CountVisibleBefore on its
						// zero-based index.
						column = CountVisibleBefore(levels[i] - 1);
						CellFormat7 format = CreateSelection(layout.CellOffsets[row, column]);
						CellLinker.Apply(field.GetStyle(), format);
						format.SetNumberFormat(field.GetNumberFormat());
						AdjustFieldFormat(field, format);
						if (layout.UseCompactLayout() && leadingCount > 1)
						{
							format.SetLabelIndent(true);
						}
						layout.CellOffsets[row, column] = layout.Outline.FindOrAddBorder(format);
					}
				}
			}
			else if (label.StartsWith(StringPool.Lookup(-188061077)))
			{
				int level = int.Parse(label.Substring(11));
				ColumnInfo5 field = layout.RowFields()[level - 1];
				if (!field.IsDataField())
				{
					column = CountVisibleBefore(level - 1);
					CellFormat7 format = CreateSelection(layout.CellOffsets[row, column]);
					CellLinker.Apply(field.GetStyle(), format);
					format.SetNumberFormat(field.GetNumberFormat());
					AdjustFieldFormat(field, format);
					layout.CellOffsets[row, column] = layout.Outline.FindOrAddBorder(format);
				}
			}
			else if (label == StringPool.Lookup(-188060787) && leadingCount > 0)
			{
				// The grand-total row is styled with the first row field, and always in column 0.
				ColumnInfo5 field = layout.RowFields()[0];
				column = 0;
				CellFormat7 format = CreateSelection(layout.CellOffsets[row, column]);
				CellLinker.Apply(field.GetStyle(), format);
				format.SetNumberFormat(field.GetNumberFormat());
				AdjustFieldFormat(field, format);
				layout.CellOffsets[row, column] = layout.Outline.FindOrAddBorder(format);
			}
		}

		int dataColumnStart = layout.DataTop - layout.Top;
		int lastColumn = columnCount - 1;
		int headerRow = 0;
		for (int col = dataColumnStart; col <= lastColumn; col++)
		{
			string label = (string)columnLabels[col - dataColumnStart];
			if (label == null)
				continue;

			if (label.StartsWith(StringPool.Lookup(-188061115)))
			{
				// Column labels skip 14 leading characters. Level n maps to header row n of the
				// table grid.
				int[] levels = ParseIndices(label.Substring(14).Split(new char[] { '+' }));
				for (int i = 0; i < levels.Length; i++)
				{
					ColumnInfo5 field = layout.ColumnFields()[levels[i] - 1];
					if (!field.IsDataField())
					{
						headerRow = levels[i];
						CellFormat7 format = CreateSelection(layout.CellOffsets[headerRow, col]);
						CellLinker.Apply(field.GetStyle(), format);
						format.SetNumberFormat(field.GetNumberFormat());
						AdjustFieldFormat(field, format);
						if (layout.UseCompactLayout() && trailingCount > 1)
						{
							format.SetLabelIndent(true);
						}
						layout.CellOffsets[headerRow, col] = layout.Outline.FindOrAddBorder(format);
					}
				}
			}
			else if (label.StartsWith(StringPool.Lookup(-188061143)))
			{
				int level = int.Parse(label.Substring(14));
				ColumnInfo5 field = layout.ColumnFields()[level - 1];
				if (!field.IsDataField())
				{
					headerRow = level;
					CellFormat7 format = CreateSelection(layout.CellOffsets[headerRow, col]);
					CellLinker.Apply(field.GetStyle(), format);
					format.SetNumberFormat(field.GetNumberFormat());
					AdjustFieldFormat(field, format);
					layout.CellOffsets[headerRow, col] = layout.Outline.FindOrAddBorder(format);
				}
			}
			else if (label == StringPool.Lookup(-188061104) && trailingCount > 0)
			{
				ColumnInfo5 field = layout.ColumnFields()[0];
				// The column grand-total header is always styled in grid row 1 with the first
				// column field.
				headerRow = 1;
				CellFormat7 format = CreateSelection(layout.CellOffsets[headerRow, col]);
				CellLinker.Apply(field.GetStyle(), format);
				format.SetNumberFormat(field.GetNumberFormat());
				AdjustFieldFormat(field, format);
				layout.CellOffsets[headerRow, col] = layout.Outline.FindOrAddBorder(format);
			}
		}

		if (spanOffset > 0)
		{
			int dataFieldCount = spanOffset;
			// With several data fields laid out along rows, the data field changes per row.
			// Otherwise it changes per column.
			if (dataFieldCount > 1 && layout.ActiveFieldItem().Kind == LayoutMode.Row)
			{
				for (int row = dataRowStart; row <= lastRow; row++)
				{
					// The modulo is the fallback. For example, with 3 data fields, row offset 4
					// picks index 1, but any non-null band list replaces it with that entry's
					// GetIndex.
					int index = (row - dataRowStart) % dataFieldCount;
					if (dataFieldCount > 1 && rowBandsCopy != null)
					{
						index = rowBandsCopy[row - dataRowStart].GetIndex();
					}
					ColumnInfo5 field = layout.DataFields()[index];
					for (int col = dataColumnStart; col <= lastColumn; col++)
					{
						CellFormat7 format = CreateSelection(layout.CellOffsets[row, col]);
						CellLinker.Apply(field.GetStyle(), format);
						format.SetNumberFormat(field.GetNumberFormat());
						AdjustFieldFormat(field, format);
						layout.CellOffsets[row, col] = layout.Outline.FindOrAddBorder(format);
					}
				}
			}
			else
			{
				for (int col = dataColumnStart; col <= lastColumn; col++)
				{
					int index = (col - dataColumnStart) % dataFieldCount;
					if (dataFieldCount > 1 && colBandsCopy != null)
					{
						index = colBandsCopy[col - dataColumnStart].GetIndex();
					}
					ColumnInfo5 field = layout.DataFields()[index];
					for (int row = dataRowStart; row <= lastRow; row++)
					{
						CellFormat7 format = CreateSelection(layout.CellOffsets[row, col]);
						CellLinker.Apply(field.GetStyle(), format);
						format.SetNumberFormat(field.GetNumberFormat());
						AdjustFieldFormat(field, format);
						layout.CellOffsets[row, col] = layout.Outline.FindOrAddBorder(format);
					}
				}
			}
		}

		if (hasExtraBands)
		{
			for (int band = 0; band < bandCount; band++)
			{
				// Page field n formats both cells of band n.
				ColumnInfo5 field = layout.PageFields()[band];
				for (int side = 0; side < 2; side++)
				{
					CellFormat7 format = CreateSelection(layout.RowOffsets[band, side]);
					CellLinker.Apply(field.GetStyle(), format);
					format.SetNumberFormat(field.GetNumberFormat());
					AdjustFieldFormat(field, format);
					layout.RowOffsets[band, side] = layout.Outline.FindOrAddBorder(format);
				}
			}
		}
	}

	/// <summary>
	/// Applies only to data fields. Two display formats keep the format unchanged, the listed ones
	/// clear the format kind, and any other display format falls through to the base-field check.
	/// </summary>
	private void AdjustFieldFormat(ColumnInfo5 field, CellFormat7 format)
	{
		if (field.Kind != LayoutMode.Data)
			return;

		switch (field.GetDisplayFormat())
		{
			case ColumnInfo.DifferenceFrom:
			case ColumnInfo.PercentageOfColumn:
				return;
			case ColumnInfo.Normal:
			case ColumnInfo.PercentageOf:
			case ColumnInfo.PercentageDifferenceFrom:
			case ColumnInfo.RunningTotalIn:
			case ColumnInfo.PercentageOfRow:
			case ColumnInfo.PercentageOfTotal:
			case ColumnInfo.Index:
			case ColumnInfo.PercentageOfParentRowTotal:
			case ColumnInfo.PercentageOfParentColumnTotal:
				if (format.HasFormatKind())
				{
					format.SetFormatKind(0);
				}
				return;
		}

		// A base index outside the source fields leaves the format as it is, for example -1 or a
		// value equal to Count.
		ArrayList sourceFields = layout.Source.Fields;
		if (field.GetBaseFieldIndex() >= sourceFields.Count || field.GetBaseFieldIndex() < 0)
			return;

		PivotField baseField = (PivotField)sourceFields[field.GetBaseFieldIndex()];
		if (baseField.IsDisabled())
		{
			// Number format 14 is set only when neither a number format nor a custom format is
			// present, so an explicit format is kept.
			if (!baseField.IsComposite() && format.GetNumberFormat() == 0 && string.IsNullOrEmpty(format.GetCustomFormat()))
			{
				format.SetNumberFormat(14);
			}
		}
	}

	/// <summary>
	/// Copies four layout option flags into the fields exactly as paired here.
	/// </summary>
	private void ReadOptions()
	{
		columnPhase = layout.IsOptionTwo();
		frozenColumns = layout.IsOptionOne();
		frozenRowsEnd = layout.IsOptionFour();
		frozenColumnsEnd = layout.IsOptionThree();
	}
}

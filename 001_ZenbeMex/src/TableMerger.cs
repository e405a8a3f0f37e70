/*
 * Merges runs of adjacent compatible tables that share a parent into the first table of the run,
 * reconciling their column grids. Merge pushes a table onto a pending group while its next sibling
 * is a compatible table. The last table of the group pops the group, and the group's tables get a
 * shared set of column boundary offsets. Each row's grid properties and cell spans are then
 * rewritten against those boundaries, and the later tables are joined into the first, which is
 * returned. MergeTable records whether the TableNormal style is missing, and CollectColumnOffsets
 * derives applyIndent from that for ApplyColumnWidths.
 */
using System;
using System.Collections.Generic;
using ZenbeMex;
using ZenbeMex.Tables;

internal sealed class TableMerger
{
	/// <summary>
	/// Once true it stays true, because DetectTableNormalStyle returns early when the flag is
	/// already set.
	/// </summary>
	private bool tableNormalStyleMissing;

	/// <summary>
	/// Recomputed for each grid rebuild: true only when TableNormal is missing and the primary
	/// table is not left-aligned.
	/// </summary>
	private bool applyIndent;

	/// <summary>
	/// Row property keys compared in every merge check. 5107 is also where the merged grid widths
	/// are stored, and 5105 where the count of trailing columns goes.
	/// </summary>
	private static readonly int[] basicRowProperties;

	/// <summary>
	/// Keys compared only in the stricter check. 4005, 4251 and 5104 are also written by this
	/// class.
	/// </summary>
	private static readonly int[] extraRowProperties;

	private static readonly int[] allRowProperties;

	/// <summary>
	/// Groups waiting for their last member. Each group holds tables with one parent, and only the
	/// top group is checked or extended, so a nested run stacks above its outer run.
	/// </summary>
	private readonly Stack<List<Table>> pendingTables = new Stack<List<Table>>();

	static TableMerger()
	{
		TableMerger.basicRowProperties = new int[] {
			4020,
			4040,
			4050,
			4060,
			4070,
			4080,
			4090,
			4100,
			4120,
			4230,
			4250,
			4260,
			4320,
			4360,
			4400,
			5105,
			5106,
			5107
		};
		TableMerger.extraRowProperties = new int[] {
			4005,
			4010,
			4140,
			4251,
			4261,
			4330,
			4340,
			5104
		};
		// Both arrays passed to eekx are sorted; extraRowProperties is only read through the
		// union.
		Array.Sort<int>(TableMerger.basicRowProperties);
		TableMerger.allRowProperties = new int[TableMerger.basicRowProperties.Length + TableMerger.extraRowProperties.Length];
		Array.Copy(TableMerger.basicRowProperties, TableMerger.allRowProperties, TableMerger.basicRowProperties.Length);
		Array.Copy(TableMerger.extraRowProperties, 0, TableMerger.allRowProperties, TableMerger.basicRowProperties.Length, TableMerger.extraRowProperties.Length);
		Array.Sort<int>(TableMerger.allRowProperties);
	}

	public TableMerger()
	{
	}

	/// <summary>
	/// Also records whether TableNormal is missing. TryMerge skips that, and unless every table has
	/// fjdb() it takes the recalculation path instead of a grid rebuild.
	/// </summary>
	internal Table MergeTable(Table table)
	{
		this.DetectTableNormalStyle(table);
		return this.Merge(table, true);
	}

	internal Table TryMerge(Table table)
	{
		return this.Merge(table, false);
	}

	/// <summary>
	/// Returns null while the table is held for merging, the table itself when no group is pending
	/// for its parent, or the first table of a finished group. Example: with compatible siblings
	/// T1, T2, T3, both T1 and T2 return null, T3 pops [T1, T2] and appends itself, and T1 is
	/// returned.
	/// </summary>
	private Table Merge(Table table, bool postponeIfNextTableIsNested)
	{
		if (TableMerger.CanMergeWithNext(table, postponeIfNextTableIsNested))
		{
			this.PushPending(table);
			return null;
		}
		if (!this.IsPendingSibling(table))
		{
			return table;
		}
		List<Table> tables = this.pendingTables.Pop();
		Table first = tables[0];
		tables.Add(table);
		bool allHaveTableProps = true;
		foreach (Table curr in tables)
		{
			allHaveTableProps = allHaveTableProps && curr.fjdb();
		}
		// The grid is rebuilt for MergeTable calls or when every table has fjdb(); otherwise the
		// first table's column widths are only marked for recalculation.
		if (postponeIfNextTableIsNested || allHaveTableProps)
		{
			IndexedList<object> columnWidths = this.CollectColumnOffsets(tables);
			this.ApplyColumnWidths(tables, columnWidths);
			IndexList rowTotalWidths = TableMerger.ToGridWidths(columnWidths);
			CellFormat3 rowTotalWidthsProperty = new CellFormat3(rowTotalWidths);
			// Stored under 5107, the key GetRowWidths reads for tables without fjdb().
			first.fjdc().eekw(5107, (object)rowTotalWidthsProperty);
		}
		else
		{
			ColumnWidths tableProps = first.fjdc().bjeh();
			if (tableProps != null)
			{
				tableProps.ckow(up.Recalculate);
			}
		}
		TableMerger.JoinTables(tables);
		return first;
	}

	/// <summary>
	/// Starts a new group when the top group belongs to a different parent.
	/// </summary>
	private void PushPending(Table table)
	{
		if (!this.IsPendingSibling(table))
		{
			this.pendingTables.Push(new List<Table>());
		}
		this.pendingTables.Peek().Add(table);
	}

	private bool IsPendingSibling(Table table)
	{
		if (this.pendingTables.Count == 0)
		{
			return false;
		}
		return this.pendingTables.Peek()[0].ParentNode == table.ParentNode;
	}

	/// <summary>
	/// Both tables need fjcl(), the same bjcm() after ResetNonTableStyle, equal values for the
	/// chosen row keys, and fjbg between their first rows. Both first-row formats are modified
	/// before comparing, even when the result is false.
	/// </summary>
	private static bool CanMerge(Table table, Table nextTable, bool postponeIfNtelIsNested)
	{
		if (!table.fjcl())
		{
			return false;
		}
		if (!nextTable.fjcl())
		{
			return false;
		}
		TableMerger.ResetNonTableStyle(table);
		TableMerger.ResetNonTableStyle(nextTable);
		Row row = table.FirstRow;
		Row nextRow = nextTable.FirstRow;
		if (row.fjbi().bjcm() != nextRow.fjbi().bjcm())
		{
			return false;
		}
		int[] propertiesToCompare = ((table.fjdb() && nextTable.fjdb()) || postponeIfNtelIsNested ? TableMerger.allRowProperties : TableMerger.basicRowProperties);
		if (!row.fjbi().eekx(nextRow.fjbi(), propertiesToCompare))
		{
			return false;
		}
		if (!row.fjbg(nextRow))
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// When key 4005 is set and names an existing style that is not a table style, the value is
	/// overwritten with 11.
	/// </summary>
	private static void ResetNonTableStyle(Table table)
	{
		RowFormat rowFormat = table.FirstRow.fjbi();
		if (rowFormat.bedl(4005))
		{
			Style style = table.Document.Styles.fiwt(rowFormat.bjcm(), false);
			if (style != null && style.Type != StyleType.Table)
			{
				rowFormat.eekw(4005, (object)11);
			}
		}
	}

	/// <summary>
	/// Only a following node from fhgb() that is itself a Table, and passes CanMerge, allows
	/// holding this table back.
	/// </summary>
	private static bool CanMergeWithNext(Table table, bool postponeIfNextTableIsNested)
	{
		Node table2 = table.fhgb();
		if (table2 == null)
		{
			return false;
		}
		if (table2.NodeType != NodeType.Table)
		{
			return false;
		}
		if (!TableMerger.CanMerge(table, (Table)table2, postponeIfNextTableIsNested))
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Skips tables already detached and those whose fhfw() is not a Table. Each other table has
	/// its children moved into that table and is then removed; fcuv runs before the move.
	/// </summary>
	private static void JoinTables(List<Table> tables)
	{
		_ = tables[0];
		for (int i = 1; i < tables.Count; i++)
		{
			Table curr = tables[i];
			if (curr.ParentNode != null)
			{
				Table parent = curr.fhfw() as Table;
				if (parent != null)
				{
					parent.fcuv(parent.NextSibling, curr, parent.LastChild);
					while (curr.FirstChild != null)
					{
						parent.AppendChild<Node>(curr.FirstChild);
					}
					curr.Remove();
				}
			}
		}
	}

	/// <summary>
	/// Turns boundary offsets into successive widths. Example: offsets 0, 1000, 2500 give widths
	/// 1000, 1500; one or zero offsets give an empty list.
	/// </summary>
	private static IndexList ToGridWidths(IndexedList<object> columnWidths)
	{
		IndexList rowWidths = new IndexList(Math.Max(columnWidths.afbu() - 1, 0));
		for (int i = 1; i < columnWidths.afbu(); i++)
		{
			int delta = columnWidths.afbn(i) - columnWidths.afbn(i - 1);
			rowWidths.djhr(delta);
		}
		return rowWidths;
	}

	/// <summary>
	/// The primary table is the one with the smallest start, and that start is the first boundary.
	/// Each table then adds a boundary at each cumulative column edge from its own start, with 360
	/// for missing widths. AddOffset ignores offsets already present, so shared edges collapse.
	/// Example: a table starting at 0 with widths 1000 and 1500 adds 1000 and 2500.
	/// </summary>
	private IndexedList<object> CollectColumnOffsets(List<Table> tables)
	{
		Table primaryTable = TableMerger.FindPrimaryTable(tables);
		this.UpdateApplyIndent(primaryTable);
		IndexedList<object> columnWidths = new IndexedList<object>();
		int primaryTableStart = TableMerger.GetTableStart(primaryTable);
		TableMerger.AddOffset(columnWidths, primaryTableStart);
		foreach (Table table in tables)
		{
			int tableStart = TableMerger.GetTableStart(table);
			// Without applyIndent a table's own start is not added here.
			if (this.ShouldApplyIndent())
			{
				TableMerger.AddOffset(columnWidths, tableStart);
			}
			int offset = tableStart;
			IndexList rowWidths = TableMerger.GetRowWidths(table);
			// The loop bound is the largest grid-column count over the rows, so rowIndex walks
			// grid columns.
			int rowsCount = TableMerger.GetMaxGridColumns(table);
			for (int rowIndex = 0; rowIndex < rowsCount; rowIndex++)
			{
				int width = TableMerger.GetRowWidth(rowWidths, rowIndex);
				offset += width;
				TableMerger.AddOffset(columnWidths, offset);
			}
		}
		return columnWidths;
	}

	/// <summary>
	/// Ties keep the earlier table, since only a strictly smaller start replaces it; an empty list
	/// gives null.
	/// </summary>
	private static Table FindPrimaryTable(List<Table> tables)
	{
		Table primaryTable = null;
		int minStart = int.MaxValue;
		foreach (Table currTable in tables)
		{
			int currStart = TableMerger.GetTableStart(currTable);
			if (currStart < minStart)
			{
				minStart = currStart;
				primaryTable = currTable;
			}
		}
		return primaryTable;
	}

	private void DetectTableNormalStyle(Table table)
	{
		if (this.IsTableNormalStyleMissing())
		{
			return;
		}
		if (table.Document == null || table.Document.Styles == null)
		{
			return;
		}
		this.SetTableNormalStyleMissing(table.Document.Styles.fiwt(StyleIdentifier.TableNormal, false) == null);
	}

	private bool IsTableNormalStyleMissing()
	{
		return this.tableNormalStyleMissing;
	}

	private void SetTableNormalStyleMissing(bool value)
	{
		this.tableNormalStyleMissing = value;
	}

	private void UpdateApplyIndent(Table primaryTable)
	{
		this.SetApplyIndent(this.IsTableNormalStyleMissing() && primaryTable.Alignment != TableAlignment.Left);
	}

	private bool ShouldApplyIndent()
	{
		return this.applyIndent;
	}

	private void SetApplyIndent(bool value)
	{
		this.applyIndent = value;
	}

	/// <summary>
	/// Uses the list as a set of offsets; the stored value is always null.
	/// </summary>
	private static void AddOffset(IndexedList<object> columnWidths, int offset)
	{
		if (!columnWidths.afbj(offset))
		{
			columnWidths[offset] = null;
		}
	}

	/// <summary>
	/// Columns past the known widths count as 360 each, the same default SumWidths uses.
	/// </summary>
	private static int GetRowWidth(IndexList rowWidths, int rowIndex)
	{
		if (rowIndex >= rowWidths.djhx())
		{
			return 360;
		}
		return rowWidths[rowIndex];
	}

	/// <summary>
	/// Uses the column widths of the fjdb() property when present, otherwise a previously stored
	/// 5107 value, else an empty list. eowa is applied before the list is returned.
	/// </summary>
	private static IndexList GetRowWidths(Table table)
	{
		IndexList rowWidths;
		if (table.fjdb())
		{
			rowWidths = table.fjdc().bjeh().ckpa();
		}
		else
		{
			CellFormat3 rowTotalWidthsProperty = (CellFormat3)table.fjdc().eekw(5107);
			if (rowTotalWidthsProperty != null)
			{
				rowWidths = rowTotalWidthsProperty.dvrb;
			}
			else
			{
				rowWidths = new IndexList();
			}
		}
		ArrayUtil.eowa(rowWidths);
		return rowWidths;
	}

	/// <summary>
	/// For each row, bjei() grid columns before the row plus each cell's dlxc() span; returns the
	/// largest total, or 0 for a table with no rows.
	/// </summary>
	private static int GetMaxGridColumns(Table table)
	{
		int rowMaxGridColumns = 0;
		foreach (Row row in table.Rows)
		{
			int rowGridColumns = row.fjbi().bjei();
			foreach (Cell cell in row.Cells)
			{
				rowGridColumns += cell.fizu().dlxc();
			}
			if (rowMaxGridColumns < rowGridColumns)
			{
				rowMaxGridColumns = rowGridColumns;
			}
		}
		return rowMaxGridColumns;
	}

	/// <summary>
	/// For each row, turns cumulative offsets from the table start into indices in the shared
	/// boundary list. It writes the row's starting index under 5104 and each cell's span as the
	/// index difference through dlwj. When the row ends before the last boundary, it writes the
	/// remaining width through bjdd and the remaining column count under 5105. Example: boundaries
	/// 0, 1000, 2500, 4000 and one 1000-wide cell starting at 0 give start index 0 and cell end
	/// index 1, so span 1. That leaves 3000 and 3 − 1 = 2 columns after.
	/// </summary>
	private void ApplyColumnWidths(List<Table> tables, IndexedList<object> columnWidths)
	{
		int lastColumn = columnWidths.afbu() - 1;
		int lastColumnWidth = columnWidths.afbn(lastColumn);
		int primaryOffset = columnWidths.afbn(0);
		foreach (Table table in tables)
		{
			IndexList rowWidths = TableMerger.GetRowWidths(table);
			int tableStart = TableMerger.GetTableStart(table);
			int startIndex = 0;
			// Takes the last boundary value not past the table start; it is an offset, not an
			// index, and it seeds offset for rows with no grid-before.
			for (int currIndex = 0; currIndex < columnWidths.afbu(); currIndex++)
			{
				int currWidth = columnWidths.afbn(currIndex);
				if (currWidth > tableStart)
				{
					break;
				}
				startIndex = currWidth;
			}
			foreach (Row row in table.Rows)
			{
				int gridCellBeforeValue = 0;
				int cellBeforeWidth = 0;
				int beforeWidth = 0;
				int offset = startIndex;
				int gridBefore = row.fjbi().bjei();
				if (gridBefore > 0)
				{
					beforeWidth = TableMerger.SumWidths(rowWidths, gridCellBeforeValue, cellBeforeWidth, gridBefore);
					offset = tableStart + beforeWidth;
				}
				int cellEndIndex = TableMerger.GetColumnIndex(columnWidths, offset);
				row.fjbi().eekw(5104, cellEndIndex);
				// With applyIndent, a row not starting at the first boundary gets 4250 and 4251
				// set to its distance from the primary start.
				if (cellEndIndex > 0 && this.ShouldApplyIndent())
				{
					PreferredWidth spacingWidth = PreferredWidth.fjar(offset - primaryOffset);
					row.fjbi().eekw(4250, spacingWidth);
					row.fjbi().eekw(4251, spacingWidth);
				}
				gridCellBeforeValue += gridBefore;
				cellBeforeWidth = beforeWidth;
				int prevOffset = cellEndIndex;
				foreach (Cell cell in row.Cells)
				{
					int gridCellValue = cell.fizu().dlxc();
					int width = TableMerger.SumWidths(rowWidths, gridCellBeforeValue, cellBeforeWidth, gridCellValue);
					offset = tableStart + width;
					cellEndIndex = TableMerger.GetColumnIndex(columnWidths, offset);
					int delta = cellEndIndex - prevOffset;
					cell.fizu().dlwj(delta);
					PreferredWidth cellPrefWidth = cell.fizu().dlwd();
					// In tables without auto-fit, each cell's preferred width is reset to its
					// summed grid width, unless fjax() is false or the width is a percentage.
					if (!table.AllowAutoFit && cellPrefWidth.fjax() && cellPrefWidth.Type != PreferredWidthType.Percent)
					{
						cell.fizu().dlwa(PreferredWidth.fjar(width - cellBeforeWidth));
					}
					gridCellBeforeValue += gridCellValue;
					cellBeforeWidth = width;
					prevOffset = cellEndIndex;
				}
				// offset here is the end of the last cell, or the row start when the row has no
				// cells.
				int valueAfter = lastColumnWidth - offset;
				if (valueAfter > 0)
				{
					row.fjbi().bjdd(valueAfter);
					int cellsAfter = lastColumn - cellEndIndex;
					row.fjbi().eekw(5105, cellsAfter);
				}
			}
		}
	}

	/// <summary>
	/// Row indent bjeg(), clamped at zero, plus a first-cell adjustment. The adjustment is
	/// GetHalfSpacing when the document's finv() or the cell's fjcv() holds; otherwise it is minus
	/// the larger of acdk and GetHalfSpacing.
	/// </summary>
	private static int GetTableStart(Table table)
	{
		int before = Math.Max(0, table.FirstRow.fjbi().bjeg());
		Cell firstRowCell = table.FirstRow.FirstCell;
		int firstCellBefore = 0;
		if (firstRowCell != null)
		{
			firstCellBefore = (table.Document.fdfb().cwkz.finv() ? TableMerger.GetHalfSpacing(firstRowCell) : TableMerger.GetFirstCellBefore(firstRowCell));
		}
		return before + firstCellBefore;
	}

	private static int GetFirstCellBefore(Cell cell)
	{
		int firstCellBefore;
		if (cell.fizr().fjcv())
		{
			firstCellBefore = TableMerger.GetHalfSpacing(cell);
		}
		else
		{
			int rightMarginWithoutSpacing = afm.acdk(cell);
			int spacing = TableMerger.GetHalfSpacing(cell);
			firstCellBefore = -Math.Max(rightMarginWithoutSpacing, spacing);
		}
		return firstCellBefore;
	}

	private static int GetHalfSpacing(Cell cell)
	{
		return MathUtil.adye(afm.acdh(cell), 2);
	}

	/// <summary>
	/// Adds gridCellCount widths, starting at gridCellIndex, onto startWidth, using 360 past the
	/// end. Example: widths 1000, 1500 with start 1000, index 1 and count 2 give 1000 + 1500 + 360
	/// = 2860.
	/// </summary>
	private static int SumWidths(IndexList rowWidths, int gridCellIndex, int startWidth, int gridCellCount)
	{
		int endWidth = startWidth;
		for (int gridCellOffset = 0; gridCellOffset < gridCellCount; gridCellOffset++)
		{
			int valueIndex = gridCellIndex + gridCellOffset;
			bool outOfRange = valueIndex >= rowWidths.djhx();
			endWidth += (outOfRange ? 360 : rowWidths[valueIndex]);
		}
		return endWidth;
	}

	private static int GetColumnIndex(IndexedList<object> columnWidths, int valueIndex)
	{
		return columnWidths.afbo(valueIndex);
	}
}

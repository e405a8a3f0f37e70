using System.Collections.Generic;
using ZenbeMex.Tables;
using ZenbeMex;
using System;

/// <summary>
/// Represents the current render context.
/// </summary>
internal sealed partial class LayoutContext9
{
	/// <summary>
	/// Stores information about a cell.
	/// </summary>
	private sealed partial class CellSpan
	{
		readonly Cell cell;
		readonly int width;
		readonly int end;


		/// <summary>
		/// Initializes a new instance of the <see cref="CellSpan"/> class.
		/// </summary>
		/// <param name="cell">The cell.</param>
		/// <param name="width">The width.</param>
		/// <param name="end">The end position.</param>
		internal CellSpan(Cell cell, int width, int end)
		{
			this.cell = cell;
			this.width = width;
			this.end = end;
		}
	}

	/// <summary>
	/// Stores information about a table.
	/// </summary>
	private sealed partial class TableRecord
	{
		readonly Table table;
		readonly List<LayoutContext9.RowRecord> rows;
		int currentRowIndex;


		/// <summary>
		/// Initializes a new instance of the <see cref="TableRecord"/> class.
		/// </summary>
		/// <param name="table">The table.</param>
		internal TableRecord(Table table)
		{
			this.table = table;
			rows = new List<LayoutContext9.RowRecord>();
		}
	}

	/// <summary>
	/// Stores information about a row.
	/// </summary>
	private sealed partial class RowRecord
	{
		readonly Row row;
		readonly int start;
		readonly List<LayoutContext9.CellSpan> cells;
		int currentCellIndex;


		/// <summary>
		/// Initializes a new instance of the <see cref="RowRecord"/> class.
		/// </summary>
		/// <param name="row">The row.</param>
		/// <param name="start">The start position.</param>
		internal RowRecord(Row row, int start)
		{
			this.row = row;
			this.start = start;
			cells = new List<LayoutContext9.CellSpan>();
		}
	}


	readonly double[] columnWidths;
	readonly double[] columnEdges;
	readonly bool isReversed;
	readonly PageSetup pageSetup;
	readonly Dictionary<Table, IndexedList2<List<Node>>> tableNodes;
	readonly List<LayoutContext9.TableRecord> tables;
	int currentTableIndex;


	/// <summary>
	/// Edges are running sums of the widths starting at the offset. Widths {10, 20} with offset 5
	/// give edges {5, 15, 35}, so there is always one more edge than widths, and an empty width
	/// array leaves a single edge at the offset.
	/// </summary>
	internal LayoutContext9(double[] aColumnWidths, double aOffset, bool aIsReversed, PageSetup aPageSetup, Dictionary<Table, IndexedList2<List<Node>>> aTableNodes)
	{
		this.columnWidths = aColumnWidths;
		this.columnEdges = new double[this.GetColumnWidths().Length + 1];
		double edge = aOffset;
		for (int index = 0; index < this.GetColumnWidths().Length; index++)
		{
			this.GetColumnEdges()[index] = edge;
			edge += this.GetColumnWidths()[index];
		}
		this.GetColumnEdges()[this.GetColumnWidths().Length] = edge;
		this.isReversed = aIsReversed;
		this.pageSetup = aPageSetup;
		this.tableNodes = aTableNodes;
		this.tables = new List<LayoutContext9.TableRecord>();
	}


	/// <summary>
	/// Gets index of handle which is closest to the specified value.
	/// </summary>
	/// <param name="value">Needed value.</param>
	/// <returns>Handle index.</returns>
	internal int FindColumnAfter(double value)
	{
		// The scan stops as soon as the distance starts growing, so the edges must ascend
		// (non-negative widths). On a tie the later edge wins: value 10 against edges {5, 15, 35}
		// returns 1.
		double previousDistance = double.MaxValue;
		for (int index = 0; index < this.GetColumnEdges().Length; index++)
		{
			double distance = Math.Abs(value - this.GetColumnEdges()[index]);
			if (distance > previousDistance) return index - 1;
			previousDistance = distance;
		}
		return this.GetColumnEdges().Length - 1;
	}

	/// <summary>
	/// Gets index of the handle which is closest to the specified value, searching from the right.
	/// </summary>
	/// <param name="value">Needed value.</param>
	/// <returns>Handle index.</returns>
	internal int FindColumnBefore(double value)
	{
		// This mirrors FindColumnAfter from the right, so on a tie the earlier edge wins: value 10
		// against edges {5, 15, 35} returns 0.
		double previousDistance = double.MaxValue;
		for (int index = this.GetColumnEdges().Length - 1; index >= 0; index--)
		{
			double distance = Math.Abs(value - this.GetColumnEdges()[index]);
			if (distance > previousDistance) return index + 1;
			previousDistance = distance;
		}
		return 0;
	}

	/// <summary>
	/// Gets width between the two handles.
	/// </summary>
	/// <param name="firstIndex">First handle index.</param>
	/// <param name="secondIndex">Second handle index.</param>
	/// <returns>Handle width.</returns>
	internal double ColumnWidthBetween(int firstIndex, int secondIndex)
	{
		// Both indexes must lie within the edge array. The result is negative when secondIndex is
		// left of firstIndex.
		return this.GetColumnEdges()[secondIndex] - this.GetColumnEdges()[firstIndex];
	}

	/// <summary>
	/// The row's table must already be registered through AddRowRecord, since FindTable returns
	/// null otherwise. Spans are appended in call order, so cells must be added left to right.
	/// </summary>
	internal void AddCellSpan(Cell cell, int end)
	{
		Row row = cell.ParentRow;
		LayoutContext9.RowRecord rowRecord = this.FindTable(row.ParentTable).FindRow(row);
		int cellCount = rowRecord.GetCells().Count;
		// A new span starts where the row's last span ended, or at the row start for the first
		// cell. For a row starting at 2 whose last span ends at 5, end 7 gives width 2.
		int start = cellCount > 0 ? rowRecord.GetCells()[cellCount - 1].GetRight() : rowRecord.GetStart();
		LayoutContext9.CellSpan span = new LayoutContext9.CellSpan(cell, end - start, end);
		rowRecord.GetCells().Add(span);
	}

	/// <summary>
	/// A table record is created by its first row; later rows append to the same record in call
	/// order.
	/// </summary>
	internal void AddRowRecord(Row row, int start)
	{
		LayoutContext9.TableRecord tableRecord = this.GetOrAddTable(row.ParentTable);
		LayoutContext9.RowRecord rowRecord = new LayoutContext9.RowRecord(row, start);
		tableRecord.GetRows().Add(rowRecord);
	}

	internal int GetRowColumnIndex(Row row)
	{
		return this.FindTable(row.ParentTable).FindRow(row).GetStart();
	}

	internal int GetCellColumnEnd(Cell cell)
	{
		Row row = cell.ParentRow;
		return this.FindTable(row.ParentTable).FindRow(row).FindCell(cell).GetEnd();
	}


	/// <summary>
	/// Gets the record of the given table, creating it when it does not exist yet.
	/// </summary>
	/// <param name="table">Table.</param>
	/// <returns>Table record.</returns>
	private LayoutContext9.TableRecord GetOrAddTable(Table table)
	{
		LayoutContext9.TableRecord record = this.FindTable(table);
		if (record != null) return record;
		record = new LayoutContext9.TableRecord(table);
		this.tables.Add(record);
		return record;
	}

	/// <summary>
	/// Finds the record of the given table.
	/// </summary>
	/// <param name="table">Table.</param>
	/// <returns>Table record or null.</returns>
	private LayoutContext9.TableRecord FindTable(Table table)
	{
		// A cursor makes in-order lookups cheap: the current table is checked, then the next one,
		// and only then a full scan from zero. Matching is by reference, and a miss resets the
		// cursor to 0 and returns null.
		if (this.tables.Count == 0) return null;
		if (object.ReferenceEquals(this.tables[this.currentTableIndex].GetTable(), table)) return this.tables[this.currentTableIndex];
		// The increment may reach Count; the bounds check on the next line guards that, and the
		// full scan restarts from 0.
		this.currentTableIndex += 1;
		if (this.currentTableIndex < this.tables.Count && object.ReferenceEquals(this.tables[this.currentTableIndex].GetTable(), table)) return this.tables[this.currentTableIndex];
		this.currentTableIndex = 0;
		while (this.currentTableIndex < this.tables.Count)
		{
			if (object.ReferenceEquals(this.tables[this.currentTableIndex].GetTable(), table)) return this.tables[this.currentTableIndex];
			this.currentTableIndex += 1;
		}
		this.currentTableIndex = 0;
		return null;
	}

	internal double[] GetColumnWidths()
	{
		return this.columnWidths;
	}

	internal double[] GetColumnEdges()
	{
		return this.columnEdges;
	}

	internal bool IsReversed()
	{
		return this.isReversed;
	}

	internal PageSetup GetPageSetup()
	{
		return this.pageSetup;
	}

	internal Dictionary<Table, IndexedList2<List<Node>>> GetTableNodes()
	{
		return this.tableNodes;
	}
}

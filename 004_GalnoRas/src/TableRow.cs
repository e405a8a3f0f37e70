/*
 * Keeps the cells of one table row in a list that is sorted with SortKeyComparer.brca after
 * construction and after every add. Adding a cell first removes the first existing cell whose span
 * covers the new cell's origin, so a later cell replaces an earlier one at that position. FindCell
 * and ContainsCell test whether a position lies inside a cell's row and column spans. The row
 * index must not be negative, and the column index may be null.
 */
using System;
using System.Collections.Generic;

internal sealed class TableRow : System.Collections.Generic.IEnumerable<TableCell>
{
	public int GetRowIndex()
	{
		return this.rowIndex;
	}

	public int? GetColumnIndex()
	{
		return this.columnIndex;
	}

	public int GetCellCount()
	{
		return this.cells.Count;
	}

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public TableCell this[int index]
	{
		get
		{
			return this.cells[index];
		}
	}

	public void AddCell(TableCell cell)
	{
		this.AddCellCore(cell);
		this.SortCells();
	}

	/// <summary>
	/// Each cell goes through the overlap check, and the sort runs once after the whole batch; a
	/// null cell throws partway, leaving the cells before it added but not yet sorted.
	/// </summary>
	public void AddCells(System.Collections.Generic.IEnumerable<TableCell> cellsCollection)
	{
		if (cellsCollection == null)
		{
			throw new System.ArgumentNullException("cellsCollection");
		}
		foreach (TableCell cell in cellsCollection)
		{
			this.AddCellCore(cell);
		}
		this.SortCells();
	}

	/// <summary>
	/// x is the row and y the column; a cell matches when Row &lt;= x &lt; Row+RowSpan and Column
	/// &lt;= y &lt; Column+ColumnSpan. For example, a cell at (1,2) with row span 2 and column span
	/// 1 covers (1,2) and (2,2) but not (2,3). Returns the first match in sorted order, or null.
	/// </summary>
	public TableCell FindCell(int x, int y)
	{
		foreach (TableCell cell in this.cells)
		{
			if (cell.GetRow() > x)
			{
				continue;
			}
			bool inRow = x < cell.GetRow() + cell.GetRowSpan() && cell.GetColumn() <= y;
			bool inColumn = y < cell.GetColumn() + cell.GetColumnSpan();
			if (inRow && inColumn)
			{
				return cell;
			}
		}
		return null;
	}

	/// <summary>
	/// Same span test as FindCell, returning only whether any cell matches.
	/// </summary>
	public bool ContainsCell(int x, int y)
	{
		foreach (TableCell cell in this.cells)
		{
			if (cell.GetRow() > x)
			{
				continue;
			}
			bool inRow = x < cell.GetRow() + cell.GetRowSpan() && cell.GetColumn() <= y;
			bool inColumn = y < cell.GetColumn() + cell.GetColumnSpan();
			if (inRow && inColumn)
			{
				return true;
			}
		}
		return false;
	}

	public System.Collections.Generic.IEnumerator<TableCell> GetEnumerator()
	{
		// Enumerates the live sorted list, so adding cells during enumeration invalidates the
		// enumerator.
		return this.cells.GetEnumerator();
	}

	System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
	{
		return this.GetEnumerator();
	}

	private void AddCellCore(TableCell cell)
	{
		if (cell == null)
		{
			throw new System.ArgumentNullException("cell");
		}
		this.RemoveOverlapping(cell);
		this.cells.Add(cell);
	}

	private void RemoveOverlapping(TableCell cell)
	{
		// Only the new cell's origin is checked, not its whole span, and at most one existing cell
		// is removed.
		TableCell existing = this.FindCell(cell.GetRow(), cell.GetColumn());
		if (existing != null)
		{
			this.cells.Remove(existing);
		}
	}

	private void SortCells()
	{
		this.cells.Sort(SortKeyComparer.brca);
	}

	public TableRow(int rowIndex, System.Collections.Generic.IEnumerable<TableCell> cells, int? columnIndex)
	{
		// A negative rowIndex throws ArgumentOutOfRangeException.
		if (rowIndex < 0)
		{
			throw new System.ArgumentOutOfRangeException("rowIndex");
		}
		this.rowIndex = rowIndex;
		this.columnIndex = columnIndex;
		// The incoming cells are copied into a new list and only sorted; they do not go through
		// the overlap removal that AddCell applies.
		this.cells = ((cells == null) ? new System.Collections.Generic.List<TableCell>() : new System.Collections.Generic.List<TableCell>(cells));
		this.SortCells();
	}

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly int rowIndex;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly int? columnIndex;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly System.Collections.Generic.List<TableCell> cells;
}

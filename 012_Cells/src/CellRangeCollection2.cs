/*
 * Keeps the selected cell ranges of one worksheet and moves, trims or drops them when rows or
 * columns are inserted, deleted or clamped. AddRange binds each range to the worksheet. When
 * events are enabled, it also raises the grid's selected-range-changed handler and records the
 * range in worksheet.clearedSelection. The edit methods take a row and a column, and a negative
 * value marks the other axis as the one being edited. Affected ranges are pulled out, adjusted in
 * place and re-appended, so they end up at the end of the list. Any range that shrinks to a single
 * cell is dropped.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using Aspose.Cells.GridDesktop;

internal sealed class CellRangeCollection2 : CollectionBase
{
	
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Worksheet worksheet;
	/// <summary>
	/// When false, AddRange only stores the range and never touches clearedSelection or raises the
	/// handler.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool fireEvent;
	
	internal CellRangeCollection2(Worksheet worksheet, bool fireEvent)
	{
		this.worksheet = worksheet;
		this.fireEvent = fireEvent;
	}
	
	internal Worksheet GetWorksheet()
	{
		return this.worksheet;
	}
	
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	[IndexerName("Item")]
	public CellRange this[int index]
	{
		get
		{
			return (CellRange) List[index];
		}
		
		set
		{
			List[index] = value;
		}
	}
	
	internal int AddRange(CellRange range)
	{
		range.SetWorksheet(worksheet);
		int index = List.Add(range);
		if (this.worksheet != null && this.fireEvent)
		{
			// The handler fires only when the range differs from the last recorded one, so adding
			// the same selection twice raises it once.
			if (!range.IsSameRange(this.worksheet.clearedSelection) && this.worksheet.GridDesktop.GetSelectedCellRangeChanged() != null)
			{
				CellRangeEventArgs cellRangeEventArgs = new CellRangeEventArgs(range);
				this.worksheet.GridDesktop.GetSelectedCellRangeChanged()(this.worksheet.GridDesktop, cellRangeEventArgs);
			}
			// The record is refreshed even when no handler is attached.
			this.worksheet.clearedSelection = new CellRange(range);
		}
		return index;
	}
	
	internal int IndexOf(CellRange range)
	{
		return List.IndexOf(range);
	}
	
	internal void InsertRange(int index, CellRange range)
	{
		range.SetWorksheet(this.worksheet);
		List.Insert(index, range);
	}
	
	internal void RemoveRange(CellRange range)
	{
		if (this.ContainsRange(range))
		{
			List.Remove(range);
		}
	}
	
	internal bool ContainsRange(CellRange range)
	{
		return List.Contains(range);
	}
	
	/// <summary>
	/// A negative row means a column is inserted at index column, and every bound at or past it
	/// moves right by one. For example, columns 2..5 with an insert at 3 become 2..6, and with an
	/// insert at 2 they become 3..6. If both arguments are negative, both blocks run.
	/// </summary>
	internal void InsertCells(int row, int column)
	{
		if (row < 0)
		{
			ArrayList affected = new ArrayList();
			foreach (CellRange cellRange in List)
			{
				if (cellRange.StartColumn >= column || cellRange.EndColumn >= column)
				{
					affected.Add(cellRange);
				}
			}
			// Ranges are collected first and removed in a separate pass, because changing an
			// ArrayList while enumerating it makes the enumerator throw.
			foreach (CellRange cellRange in affected)
			{
				List.Remove(cellRange);
			}
			foreach (CellRange cellRange in affected)
			{
				if (cellRange.StartColumn >= column)
				{
					cellRange.StartColumn++;
				}
				if (cellRange.EndColumn >= column)
				{
					cellRange.EndColumn++;
				}
				// A range left as one cell (same start and end row and column) is not re-added.
				if (cellRange.StartRow != cellRange.EndRow || cellRange.StartColumn != cellRange.EndColumn)
				{
					List.Add(cellRange);
				}
			}
		}
		if (column < 0)
		{
			ArrayList affected = new ArrayList();
			foreach (CellRange cellRange in List)
			{
				if (cellRange.StartRow >= row || cellRange.EndRow >= row)
				{
					affected.Add(cellRange);
				}
			}
			foreach (CellRange cellRange in affected)
			{
				List.Remove(cellRange);
			}
			foreach (CellRange cellRange in affected)
			{
				if (cellRange.StartRow >= row)
				{
					cellRange.StartRow++;
				}
				if (cellRange.EndRow >= row)
				{
					cellRange.EndRow++;
				}
				if (cellRange.StartRow != cellRange.EndRow || cellRange.StartColumn != cellRange.EndColumn)
				{
					List.Add(cellRange);
				}
			}
		}
	}
	
	/// <summary>
	/// The start bound moves left only when it lies strictly past the deleted index, while the end
	/// moves left when it is at or past it. For example, columns 2..5 lose column 3 and become
	/// 2..4. Deleting column 2 also gives 2..4, because the start is kept.
	/// </summary>
	internal void DeleteCells(int row, int column)
	{
		if (row < 0)
		{
			ArrayList affected = new ArrayList();
			foreach (CellRange cellRange in List)
			{
				if (cellRange.StartColumn > column || cellRange.EndColumn >= column)
				{
					affected.Add(cellRange);
				}
			}
			foreach (CellRange cellRange in affected)
			{
				List.Remove(cellRange);
			}
			foreach (CellRange cellRange in affected)
			{
				if (cellRange.StartColumn > column)
				{
					cellRange.StartColumn--;
				}
				if (cellRange.EndColumn >= column)
				{
					cellRange.EndColumn--;
				}
				// A range made only of the deleted column ends up with its end before its start,
				// as in 3..3 becoming 3..2, and is dropped. A range reduced to one cell is dropped
				// too.
				if (cellRange.EndColumn >= cellRange.StartColumn && (cellRange.StartRow != cellRange.EndRow || cellRange.StartColumn != cellRange.EndColumn))
				{
					List.Add(cellRange);
				}
			}
		}
		if (column < 0)
		{
			ArrayList affected = new ArrayList();
			foreach (CellRange cellRange in List)
			{
				if (cellRange.StartRow > row || cellRange.EndRow >= row)
				{
					affected.Add(cellRange);
				}
			}
			foreach (CellRange cellRange in affected)
			{
				List.Remove(cellRange);
			}
			foreach (CellRange cellRange in affected)
			{
				if (cellRange.StartRow > row)
				{
					cellRange.StartRow--;
				}
				if (cellRange.EndRow >= row)
				{
					cellRange.EndRow--;
				}
				if (cellRange.EndRow >= cellRange.StartRow && (cellRange.StartRow != cellRange.EndRow || cellRange.StartColumn != cellRange.EndColumn))
				{
					List.Add(cellRange);
				}
			}
		}
	}
	
	/// <summary>
	/// Pulls every bound past the given index back to that index. For example, columns 2..9 clamped
	/// at 5 become 2..5. Columns 7..9 become 5..5 and are dropped if they also span a single row.
	/// </summary>
	internal void ClampCells(int row, int column)
	{
		if (row < 0)
		{
			ArrayList affected = new ArrayList();
			foreach (CellRange cellRange in List)
			{
				if (cellRange.StartColumn > column || cellRange.EndColumn > column)
				{
					affected.Add(cellRange);
				}
			}
			foreach (CellRange cellRange in affected)
			{
				List.Remove(cellRange);
			}
			foreach (CellRange cellRange in affected)
			{
				if (cellRange.StartColumn > column)
				{
					cellRange.StartColumn = column;
				}
				if (cellRange.EndColumn > column)
				{
					cellRange.EndColumn = column;
				}
				if (cellRange.StartRow != cellRange.EndRow || cellRange.StartColumn != cellRange.EndColumn)
				{
					List.Add(cellRange);
				}
			}
		}
		if (column < 0)
		{
			ArrayList affected = new ArrayList();
			foreach (CellRange cellRange in List)
			{
				if (cellRange.StartRow > row || cellRange.EndRow > row)
				{
					affected.Add(cellRange);
				}
			}
			foreach (CellRange cellRange in affected)
			{
				List.Remove(cellRange);
			}
			foreach (CellRange cellRange in affected)
			{
				if (cellRange.StartRow > row)
				{
					cellRange.StartRow = row;
				}
				if (cellRange.EndRow > row)
				{
					cellRange.EndRow = row;
				}
				if (cellRange.StartRow != cellRange.EndRow || cellRange.StartColumn != cellRange.EndColumn)
				{
					List.Add(cellRange);
				}
			}
		}
	}
}

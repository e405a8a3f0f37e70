/*
 * Reads the text of a document table's cells for the range logic in DocumentTableRangeBase. The
 * last row and column are worked out on first use and then cached, with int.MinValue marking "not
 * yet computed".
 */
using System;
using ZenbeMex;
using ZenbeMex.Tables;

internal sealed class TableCellSource : DocumentTableRangeBase
{
	private readonly Table table;

	private int lastRow = int.MinValue;

	private int lastColumn = int.MinValue;

	internal TableCellSource(Table table, int start, IRangeBounds bounds)
		: base(start, bounds)
	{
		this.table = table;
		// The table field must already be set here, because resolving the range can read
		// DefaultLastRow and DefaultLastColumn, which use it.
		this.ResolveRange();
	}

	protected override object GetCellKind(int row, int column, CellFlags flags)
	{
		Cell cell = table.Rows[row].Cells[column];
		if (cell == null)
		{
			// A missing cell is read as empty text.
			return string.Empty;
		}
		if (cell.CellFormat.HorizontalMerge != CellMerge.None || cell.CellFormat.VerticalMerge != CellMerge.None)
		{
			this.ThrowIfMerged();
		}
		string text = cell.GetText();
		// ZenbeMex ends cell text with a cell-end mark, and this step drops that final
		// character.
		return text.Substring(0, text.Length - 1);
	}

	protected override int DefaultLastRow
	{
		get
		{
			// For a table of 5 rows this caches 4.
			if (lastRow == int.MinValue)
			{
				lastRow = table.Rows.Count - 1;
			}
			return lastRow;
		}
	}

	protected override int DefaultLastColumn
	{
		get
		{
			if (lastColumn == int.MinValue)
			{
				// Starts at -1 so a table with no rows reports no columns; rows with 3, 5 and 4
				// cells give 4, since rows can be ragged.
				lastColumn = -1;
				foreach (Row row in table.Rows)
				{
					lastColumn = Math.Max(lastColumn, row.Cells.Count - 1);
				}
			}
			return lastColumn;
		}
	}
}

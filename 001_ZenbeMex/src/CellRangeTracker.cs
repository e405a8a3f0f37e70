/*
 * Walks a table cursor one row at a time, up or down, landing in each row on the cell whose span
 * reaches the right edge of the start cell. targetOffset sets that edge once, as the summed widths
 * of the start row's cells up to and including the start cell. MoveToMatchingCell then picks the
 * first cell in the new row whose running width meets it, and AdvanceCursor ends the walk when a
 * row has none.
 */
using System.Diagnostics;
using ZenbeMex;
using ZenbeMex.Tables;

internal sealed class CellRangeTracker : CellVisitorBase
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly int direction;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly double targetOffset;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool wrapped;

	internal CellRangeTracker(CellRangeSettings settings)
		: base(settings)
	{
		switch (settings.GetDirection())
		{
		case RowDirection.Up:
			direction = -1;
			break;
		case RowDirection.Down:
			direction = 1;
			break;
		default:
			ReportUnexpectedValue();
			break;
		}
		targetOffset = GetRightEdge(Cursor.GetCell());
	}

	private static double GetRightEdge(Cell cell)
	{
		double edge = 0.0;
		Row parentRow = cell.ParentRow;
		for (int i = 0; i <= cell.GetIndexInRow(); i++)
		{
			edge += parentRow.Cells[i].CellFormat.Width;
		}
		return edge;
	}

	protected override bool AdvanceCursor()
	{
		if (wrapped)
		{
			return false;
		}
		bool moved = Cursor.MoveRow(direction);
		if (moved)
		{
			moved = MoveToMatchingCell();
			// In a row next to the start row with no matching cell, the cursor goes to the start
			// cell's index instead, and wrapped makes the next call return false.
			if (!moved && System.Math.Abs(Cursor.GetRowIndex() - Settings.GetStart().GetRowIndex()) == 1)
			{
				Cursor.SetCellIndex(0);
				moved = Cursor.TryMoveToCell(Settings.GetStart().GetCellIndex());
				wrapped = true;
			}
		}
		return moved;
	}

	private bool MoveToMatchingCell()
	{
		CellCollection cells = Settings.GetStart().GetCell().GetParentTable().Rows[Cursor.GetRowIndex()].Cells;
		double offset = 0.0;
		int i = 0;
		bool found = false;
		for (; i < cells.Count; i++)
		{
			double nextOffset = offset + cells[i].CellFormat.Width;
			// The small tolerance absorbs rounding in summed widths; e.g. target 150 in a row of
			// widths 120, 120 gives 120 and then 240, so cell 1 is picked.
			found = nextOffset >= targetOffset - 1E-13;
			if (found)
			{
				break;
			}
			offset = nextOffset;
		}
		if (found)
		{
			Cursor = new CellCursor(cells[i]);
		}
		return found;
	}
}

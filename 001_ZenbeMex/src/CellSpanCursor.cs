/*
 * Walks a table up or down from a cell. In each row it picks the first cell whose span reaches the
 * starting cell's right edge, measured by summed cell widths.
 */
using System;
using ZenbeMex.Tables;

internal sealed partial class CellSpanCursor : CellWalker
{
	/// <summary>
	/// Sums the widths of cells 0 through this cell's index; widths 100, 50 and 80 at index 1 give
	/// 150.
	/// </summary>
	private static double GetRightEdge(Cell cell)
	{
		double num = 0.0;
		Row parentRow = cell.ParentRow;
		for (int i = 0; i <= cell.GetCellIndex(); i++)
		{
			num += parentRow.Cells[i].CellFormat.Width;
		}
		return num;
	}

	internal CellSpanCursor(TableLocator locator) : base(locator)
	{
		switch (locator.GetLocatorKind())
		{
		case LocatorKind.Above:
			this.step = -1;
			break;
		case LocatorKind.Below:
			this.step = 1;
			break;
		default:
			CellWalker.ThrowUnexpectedKind();
			break;
		}
		this.targetOffset = CellSpanCursor.GetRightEdge(this.CellCursor.GetCell());
	}

	protected override bool Advance()
	{
		if (this.wrapped)
		{
			return false;
		}
		bool flag = this.CellCursor.MoveDown(this.step);
		if (flag)
		{
			flag = this.MoveToMatchingCell();
			if (!flag)
			{
				// No cell reaches the target edge. Only in the row next to the source does it fall
				// back to the source's column index, and wrapped then ends the walk.
				bool flag2 = Math.Abs(this.CellCursor.GetRowIndex() - this.TableCursor.GetSource().GetRowIndex()) == 1;
				if (flag2)
				{
					this.CellCursor.SetColumnIndex(0);
					flag = this.CellCursor.MoveRight(this.TableCursor.GetSource().GetColumnIndex());
					this.wrapped = true;
				}
			}
		}
		return flag;
	}

	private bool MoveToMatchingCell()
	{
		CellCollection cells = this.TableCursor.GetSource().GetCell().GetParentTable().Rows[this.CellCursor.GetRowIndex()].Cells;
		double num = 0.0;
		int i;
		for (i = 0; i < cells.Count; i++)
		{
			double num2 = num + cells[i].CellFormat.Width;
			// The 1e-13 tolerance absorbs rounding in summed widths. Row widths 60 and 120 give
			// edges 60 and 180, so a target of 150 picks index 1; if none reaches it, CellCursor
			// is not replaced.
			bool flag = num2 >= this.targetOffset - 1e-13;
			if (flag)
			{
				break;
			}
			num = num2;
		}
		bool flag2 = i != cells.Count;
		if (flag2)
		{
			this.CellCursor = new CursorPosition(cells[i]);
		}
		return flag2;
	}
}

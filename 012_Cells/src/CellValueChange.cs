/*
 * Records one cell's value change along with the worksheet view captured when it is created. Begin
 * restores that view and writes the old value, and End restores it and writes the new value; each
 * then focuses the cell and refreshes the grid.
 */
using System;
using Aspose.Cells.GridDesktop.Data;

internal sealed class CellValueChange : WorksheetViewState
{
	private Aspose.Cells.GridDesktop.Data.GridCell cell;
	private object newValue;
	private object oldValue;

	private CellValueChange(Aspose.Cells.GridDesktop.Data.GridCell gridCell, object oldValue, object newValue)
	{
		this.cell = gridCell;
		this.oldValue = oldValue;
		this.newValue = newValue;
		base.Capture(gridCell.OwnerSheet.GridDesktop, gridCell.OwnerSheet);
	}

	internal static CellValueChange Create(object newValue, object oldValue, Aspose.Cells.GridDesktop.Data.GridCell gridCell)
	{
		// No record is made when both values are null or when they are Equal; the null checks run
		// first, so Equals is only called on a non-null newValue.
		if (newValue == null && oldValue == null)
			return null;
		if ((newValue == null && oldValue != null) ||
			(oldValue == null && newValue != null) ||
			(!newValue.Equals(oldValue)))
		{
			return new CellValueChange(gridCell, oldValue, newValue);
		}
		return null;
	}

	internal override void Begin()
	{
		base.Restore();
		this.cell.SetValue(this.oldValue);
		base.GetWorksheet().SetFocusedCell(this.cell.Row, this.cell.Column);
		base.RefreshGrid();
	}

	internal override void End()
	{
		base.Restore();
		this.cell.SetValue(this.newValue);
		base.GetWorksheet().SetFocusedCell(this.cell.Row, this.cell.Column);
		base.RefreshGrid();
	}

	internal override bool TryBegin(Aspose.Cells.GridDesktop.Worksheet worksheet, int rIndex, int cIndex)
	{
		if (base.GetWorksheet() != worksheet)
			return false;

		// -1 works as a wildcard: two -1 values match any cell, a row with column -1 matches that
		// row, a column with row -1 matches that column, and two real indices never match.
		if (rIndex == -1 && cIndex == -1)
			return true;

		if (cIndex == -1)
		{
			if (this.cell.Row == rIndex)
				return true;
		}
		else if (rIndex == -1)
		{
			if (this.cell.Column == cIndex)
				return true;
		}

		return false;
	}
}

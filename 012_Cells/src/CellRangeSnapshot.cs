/*
 * Saves the values of a rectangular cell range together with the grid state captured by Capture,
 * so they can be put back later. The constructor reads the values into one flat list, row by row.
 * End calls Restore and writes the list back in the same order. Begin calls Restore and passes the
 * range to ccov without writing any values. Create returns null when no worksheet is given.
 */
using System.Collections;
internal sealed class CellRangeSnapshot : WorksheetViewState
{
	private Aspose.Cells.GridDesktop.Worksheet worksheet;
	private Aspose.Cells.GridDesktop.CellRange range;
	private ArrayList values = new ArrayList();

	private CellRangeSnapshot(Aspose.Cells.GridDesktop.Worksheet worksheet, Aspose.Cells.GridDesktop.CellRange cellRange)
	{
		this.worksheet = worksheet;
		this.range = cellRange;
		for (int i = this.range.StartRow; i <= this.range.EndRow; i++)
		{
			for (int j = this.range.StartColumn; j <= this.range.EndColumn; j++)
			{
				// The list is in row-major order: rows 2 to 3 and columns 1 to 2 are stored as
				// (2,1), (2,2), (3,1), (3,2).
				this.values.Add(this.worksheet.Cells[i, j].Value);
			}
		}
		this.Capture(this.worksheet.GridDesktop, this.worksheet);
	}

	internal static CellRangeSnapshot Create(Aspose.Cells.GridDesktop.Worksheet worksheet, Aspose.Cells.GridDesktop.CellRange cellRange)
	{
		return ((worksheet != null) ? new CellRangeSnapshot(worksheet, cellRange) : null);
	}

	internal override void Begin()
	{
		this.Restore();
		this.worksheet.GridDesktop.ccov(this.range);
		this.RefreshGrid();
	}

	internal override void End()
	{
		this.Restore();
		int num = 0;
		for (int i = this.range.StartRow; i <= this.range.EndRow; i++)
		{
			for (int j = this.range.StartColumn; j <= this.range.EndColumn; j++)
			{
				// num follows the same row-major walk as the constructor, so each value goes back
				// to the cell it came from as long as the range bounds are unchanged.
				this.worksheet.SetCellValue2(i, j, this.values[num++]);
			}
		}
		this.RefreshGrid();
	}

	internal override bool TryBegin(Aspose.Cells.GridDesktop.Worksheet worksheet, int rowIndex, int columnIndex)
	{
		if (this.worksheet == worksheet)
		{
			// Returns true only for this snapshot's own worksheet with both indices at -1, so a
			// request for any specific cell returns false.
			if (rowIndex == -1 && columnIndex == -1)
			{
				return true;
			}
		}
		return false;
	}
}

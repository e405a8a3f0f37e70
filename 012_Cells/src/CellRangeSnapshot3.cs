/*
 * Saves the value and style of every cell in a range so the range can be put back later. The
 * constructor copies them, Begin converts string cells in the range, and End restores the base
 * state, writes the saved styles and values back and refreshes the grid.
 */
using System.Collections;
using System.Drawing.Imaging;
using Aspose.Cells.GridDesktop;

internal sealed class CellRangeSnapshot3 : WorksheetViewState
{
	private Worksheet worksheet;

	private CellRange range;

	private ArrayList values = new ArrayList();

	private ArrayList styles = new ArrayList();

	private CellRangeSnapshot3(Worksheet sheet, CellRange cellRange)
	{
		worksheet = sheet;
		range = cellRange;
		// Cells are read row by row, left to right, so ApplyStyles gets both lists in this same
		// order.
		for (int i = range.StartRow; i <= range.EndRow; i++)
		{
			for (int j = range.StartColumn; j <= range.EndColumn; j++)
			{
				values.Add(worksheet.Cells[i, j].Value);
				styles.Add(worksheet.Cells[i, j].GetStyle());
			}
		}
		Capture(worksheet.GridDesktop, worksheet);
	}

	internal static CellRangeSnapshot3 Capture(Worksheet sheet, CellRange cellRange)
	{
		// A null sheet yields no snapshot rather than an exception.
		if (sheet == null)
		{
			return null;
		}
		return new CellRangeSnapshot3(sheet, cellRange);
	}

	/// <summary>
	/// Only the -1, -1 position on the captured sheet is accepted.
	/// </summary>
	internal override bool TryBegin(Worksheet sheet, int row, int column)
	{
		return sheet == worksheet && row == -1 && column == -1;
	}

	internal override void Begin()
	{
		range.ConvertStringCells();
	}

	internal override void End()
	{
		Restore();
		range.ApplyStyles(styles, values);
		RefreshGrid();
	}
}

/*
 * Remembers a grid, a worksheet and that sheet's first visible row and column. Later it makes that
 * worksheet active again and scrolls back to the saved position. Capture must run before Restore,
 * and subclasses supply Begin, End and TryBegin.
 */
using Aspose.Cells.GridDesktop;

internal abstract class WorksheetViewState
{
	private GridDesktop grid;

	private Worksheet worksheet;

	internal uint revision;

	/// <summary>
	/// -1 marks a value that was never captured. Restore ignores values of 0 or less, so a saved
	/// position of 0 is never scrolled back to.
	/// </summary>
	private int firstVisibleColumn = -1;

	private int firstVisibleRow = -1;

	internal void Capture(GridDesktop gridDesktop, Worksheet sheet)
	{
		grid = gridDesktop;
		worksheet = sheet;
		if (grid != null)
		{
			firstVisibleColumn = sheet.GetFirstVisibleColumn();
			firstVisibleRow = sheet.GetFirstVisibleRow();
		}
	}

	internal void Restore()
	{
		if (worksheet != null && grid != null)
		{
			int activeSheetIndex = grid.ActiveSheetIndex;
			// The sheet is made active only if it is still in the grid's list. Otherwise the
			// active sheet stays as it is.
			if (grid.Worksheets[activeSheetIndex] != worksheet)
			{
				int num = IndexOfWorksheet(worksheet);
				if (num != -1)
				{
					grid.ActiveSheetIndex = num;
				}
			}
		}
		if (grid != null)
		{
			// ccqc and ccqd run only when the saved value differs from the current one.
			if (firstVisibleColumn > 0 && firstVisibleColumn != worksheet.GetFirstVisibleColumn())
			{
				grid.ccqc(firstVisibleColumn);
			}
			if (firstVisibleRow > 0 && firstVisibleRow != worksheet.GetFirstVisibleRow())
			{
				grid.ccqd(firstVisibleRow);
			}
		}
	}

	internal void RefreshGrid()
	{
		if (grid != null)
		{
			grid.Refresh();
		}
	}

	internal Worksheet GetWorksheet()
	{
		return worksheet;
	}

	internal GridDesktop GetGridDesktop()
	{
		return grid;
	}

	internal abstract void Begin();

	internal abstract void End();

	internal abstract bool TryBegin(Worksheet sheet, int row, int column);

	private int IndexOfWorksheet(Worksheet sheet)
	{
		for (int i = 0; i < grid.Worksheets.Count; i++)
		{
			Worksheet current = grid.Worksheets[i];
			if (sheet == current)
			{
				return i;
			}
		}
		return -1;
	}
}

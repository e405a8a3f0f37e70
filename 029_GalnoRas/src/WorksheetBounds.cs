using Aspose.Cells;

internal struct WorksheetBounds
{
	private int rowCount;

	private int columnCount;

	public WorksheetBounds(int firstRow, int lastRow, int firstColumn, int lastColumn)
		: this()
	{
		// Both ends are inclusive; for example, rows 2 through 5 give a count of 4.
		SetRowCount(lastRow - firstRow + 1);
		SetColumnCount(lastColumn - firstColumn + 1);
	}

	public int GetRowCount()
	{
		return rowCount;
	}

	private void SetRowCount(int value)
	{
		rowCount = value;
	}

	public int GetColumnCount()
	{
		return columnCount;
	}

	private void SetColumnCount(int value)
	{
		columnCount = value;
	}

	public static WorksheetBounds FromWorksheet(Worksheet worksheet)
	{
		Range maxDisplayRange = worksheet.Cells.MaxDisplayRange;
		// Counts run from row and column 0, where the splitter's spans start, to the last index
		// FirstRow + RowCount - 1. For example, FirstRow 5 with RowCount 10 gives a row count of 15.
		return new WorksheetBounds(0, maxDisplayRange.FirstRow + maxDisplayRange.RowCount - 1, 0, maxDisplayRange.FirstColumn + maxDisplayRange.ColumnCount - 1);
	}

	public static bool HasNoCells(Worksheet worksheet)
	{
		// MaxDisplayRange is null for a sheet without cells; check this before calling
		// FromWorksheet.
		return worksheet.Cells.MaxDisplayRange == null;
	}
}

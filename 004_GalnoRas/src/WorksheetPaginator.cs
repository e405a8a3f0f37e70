/*
 * Splits a workbook's sheets into page-sized cell ranges for rendering. GetParts skips empty
 * sheets, and hidden sheets unless they are allowed. AddParts then divides each sheet's used area
 * into a grid of tiles, columnsPerPage wide and rowsPerPage tall. A one-tile sheet is added whole
 * if it has content; otherwise each non-blank tile is added. Column and row counts below one page
 * are raised to a full page before dividing.
 */
using System.Collections.Generic;
using Aspose.Cells;
using GalnoRas.Viewer.Logging;

internal sealed class WorksheetPaginator
	: CellRangeProviderBase, IPartsProvider
{
	private readonly Workbook cells;
	private readonly int columnsPerPage;
	private readonly int rowsPerPage;
	private readonly bool renderHiddenSheets;

	public WorksheetPaginator(ILogger logger, Workbook workbook, int columnsPerPage, int rowsPerPage, bool renderHiddenSheets)
		: base(logger)
	{
		cells = workbook;
		this.columnsPerPage = columnsPerPage;
		this.rowsPerPage = rowsPerPage;
		this.renderHiddenSheets = renderHiddenSheets;
	}

	public List<SheetImageRenderer2> GetParts()
	{
		var collector = new EntryCollector();
		foreach (Worksheet worksheet in cells.Worksheets)
		{
			bool skip = !worksheet.IsVisible && !this.renderHiddenSheets;
			if (!skip && !SheetDimensions.IsEmpty(worksheet))
			{
				AddParts(collector, worksheet);
			}
		}

		return collector.GetEntries();
	}

	private void AddParts(EntryCollector collector, Worksheet worksheet)
	{
		var worksheetStats = SheetDimensions.FromWorksheet(worksheet);
		int colsNumber = this.GetColumnPageCount(worksheetStats);
		int rowsNumber = this.GetRowPageCount(worksheetStats);
		// A single tile covers the whole sheet, so the sheet itself is added without a range, and
		// only if PrintRangeUtility reports content.
		if (colsNumber * rowsNumber == 1)
		{
			if (PrintRangeUtility.HasContent(worksheet))
			{
				collector.AddEntry(worksheet);
				return;
			}

			return;
		}

		for (var c = 0; c < colsNumber; c++)
		{
			for (var r = 0; r < rowsNumber; r++)
			{
				ColumnSpan c1 = this.GetColumnSpan(worksheetStats, c);
				RowSpan r1 = this.GetRowSpan(worksheetStats, r);
				Range range;
				// Tiles whose range cannot be created or prints blank are dropped; the loops walk
				// the tiles column by column.
				if (TryCreateRangeByIndex(worksheet, c1.Start, r1.Start, c1.Length, r1.Length, out range) && !PrintRangeUtility.IsBlankPrintRange(worksheet, range))
				{
					collector.AddEntry(worksheet, range);
				}
			}
		}
	}

	private RowSpan GetRowSpan(SheetDimensions a, int b)
	{
		int num = this.GetRowCount(a);
		int num2 = num - 1;
		// The rows of tile b start at b * rowsPerPage and end at the last row or at the page end,
		// whichever comes first. E.g. 25 rows at 10 per page, tile 2: start 20, end min(29, 24) =
		// 24, count 5.
		int num3 = b * this.rowsPerPage;
		int num4 = num3 + this.rowsPerPage - 1;
		if (num4 > num2)
		{
			num4 = num2;
		}

		int rowCount;
		if (num4 < this.rowsPerPage - 1)
		{
			rowCount = num;
		}
		else
		{
			rowCount = num4 - num3 + 1;
		}

		return new RowSpan(num3, rowCount);
	}

	private ColumnSpan GetColumnSpan(SheetDimensions a, int b)
	{
		int num = this.GetColumnCount(a);
		int num2 = num - 1;
		int num3 = b * this.columnsPerPage;
		int num4 = num3 + this.columnsPerPage - 1;
		if (num4 > num2)
		{
			num4 = num2;
		}

		int columnCount;
		if (num4 < this.columnsPerPage - 1)
		{
			columnCount = num;
		}
		else
		{
			columnCount = num4 - num3 + 1;
		}

		return new ColumnSpan(num3, columnCount);
	}

	private int GetColumnPageCount(SheetDimensions a)
	{
		int result = 0;
		int num = this.GetColumnCount(a);
		// Ceiling division: e.g. 25 columns at 10 per page gives 2 whole pages plus a remainder of
		// 5, so 3 pages, while exactly 20 columns gives 2.
		int num2 = num / this.columnsPerPage;
		if (num % this.columnsPerPage <= 0)
		{
			return num2;
		}

		result = num2 + 1;
		return result;
	}

	private int GetRowPageCount(SheetDimensions a)
	{
		int result = 0;
		int num = this.GetRowCount(a);
		int num2 = num / this.rowsPerPage;
		if (num % this.rowsPerPage <= 0)
		{
			return num2;
		}

		result = num2 + 1;
		return result;
	}

	private int GetColumnCount(SheetDimensions a)
	{
		int num = a.GetColumnCount();
		// Counts below one page are padded up to a full page, so a sheet reporting 3 columns at 10
		// per page is treated as 10 columns and one page.
		if (num >= this.columnsPerPage)
		{
			return num;
		}

		return this.columnsPerPage;
	}

	private int GetRowCount(SheetDimensions a)
	{
		int num = a.GetRowCount();
		if (num >= this.rowsPerPage)
		{
			return num;
		}

		return this.rowsPerPage;
	}

	private struct RowSpan
	{
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		public readonly int Start;

		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		public readonly int Length;

		public RowSpan(int a, int b)
		{
			Start = a;
			Length = b;
		}

	}

	private struct ColumnSpan
	{
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		public readonly int Start;

		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		public readonly int Length;

		public ColumnSpan(int a, int b)
		{
			Start = a;
			Length = b;
		}

	}

}

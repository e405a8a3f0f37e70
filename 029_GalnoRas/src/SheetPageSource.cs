/*
 * Turns a workbook's worksheets into a flat list of SheetRenderJob items, one for each printed
 * page area for which a range can be created. Hidden sheets are left out unless includeHidden was
 * set. All jobs of one sheet share a single SheetRender built with the same options.
 */
using System.Collections.Generic;
using Aspose.Cells;
using Aspose.Cells.Rendering;
using GalnoRas.Viewer.Logging;

internal sealed class SheetPageSource : CellRangeResolver, IItemProvider
{
	private readonly Workbook _workbook;

	private readonly ImageOrPrintOptions _options;

	private readonly bool _includeHidden;

	public SheetPageSource(ILogger logger, Workbook workbook, ImageOrPrintOptions options, bool includeHidden)
		: base(logger)
	{
		_workbook = workbook;
		_options = options;
		_includeHidden = includeHidden;
	}

	public List<SheetRenderJob> GetItems()
	{
		List<SheetRenderJob> list = new List<SheetRenderJob>();
		int jobIndex = 0;
		foreach (Worksheet worksheet in _workbook.Worksheets)
		{
			if (!worksheet.IsVisible && !_includeHidden)
			{
				continue;
			}
			SheetRender sheetRender = new SheetRender(worksheet, _options);
			CellArea[] cellAreas = GetPageAreas(worksheet);
			int pageIndex = 0;
			foreach (CellArea cellArea in cellAreas)
			{
				int startRow = cellArea.StartRow;
				int startColumn = cellArea.StartColumn;
				// Area bounds are inclusive, so StartRow 0 and EndRow 49 give 50 rows.
				int numRows = cellArea.EndRow - cellArea.StartRow + 1;
				int numColumns = cellArea.EndColumn - cellArea.StartColumn + 1;
				// A range that cannot be created is skipped without using up a job index; jobIndex
				// runs across the whole workbook, while pageIndex restarts for each sheet.
				if (TryCreateRangeAt(worksheet, startRow, startColumn, numRows, numColumns, out var range))
				{
					SheetRenderJob job = new SheetRenderJob(jobIndex++, worksheet, range, _options, sheetRender, pageIndex);
					list.Add(job);
				}
				pageIndex++;
			}
		}
		return list;
	}

	/// <summary>
	/// Page areas come from Aspose.Cells page breaks computed with the same options that are passed
	/// to SheetRender.
	/// </summary>
	private CellArea[] GetPageAreas(Worksheet worksheet)
	{
		return worksheet.GetPrintingPageBreaks(_options);
	}
}

/*
 * Splits a workbook's visible sheets, and hidden ones when includeHiddenSheets is set, into
 * printing pages, each wrapped as a SheetImageRenderer2 over its cell range. GetParts walks
 * Worksheets in order, asks Aspose.Cells for each sheet's page-break areas under the shared
 * ImageOrPrintOptions, and makes one SheetRender per sheet that all its pages share. pageNumber
 * runs across the whole workbook, while sheetPageIndex restarts at zero for each sheet.
 */
using System.Collections.Generic;
using Aspose.Cells;
using Aspose.Cells.Rendering;
using GalnoRas.Viewer.Logging;

internal sealed class WorkbookPageRenderer : CellRangeProviderBase, IPartsProvider
{
    private readonly Workbook workbook;
    private readonly ImageOrPrintOptions options;
    private readonly bool includeHiddenSheets;

    public WorkbookPageRenderer(ILogger logger, Workbook workbook, ImageOrPrintOptions options, bool includeHiddenSheets) : base(logger)
    {
        this.workbook = workbook;
        this.options = options;
        this.includeHiddenSheets = includeHiddenSheets;
    }

    /// <summary>
    /// Gets a list of pages.
    /// </summary>
    /// <returns>List of pages.</returns>
    public List<SheetImageRenderer2> GetParts()
    {
        var pages = new List<SheetImageRenderer2>();
        var pageNumber = 0;
        foreach (var worksheet in workbook.Worksheets)
        {
            if (!worksheet.IsVisible && !includeHiddenSheets)
            {
                continue;
            }

            var render = new SheetRender(worksheet, options);
            var areas = GetPageBreakAreas(worksheet);
            var sheetPageIndex = 0;
            for (var index = 0; index < areas.Length; index++)
            {
                var area = areas[index];
                int startRow = area.StartRow;
                int startCol = area.StartColumn;
                // EndRow and EndColumn are inclusive: an area from row 0 to row 9 gives rows = 10.
                int rows = area.EndRow - area.StartRow + 1;
                int cols = area.EndColumn - area.StartColumn + 1;

                // If an area gives no range, it is dropped and pageNumber does not move;
                // sheetPageIndex still does, as it numbers the renderer's pages.
                if (TryCreateRangeByIndex(worksheet, startRow, startCol, rows, cols, out var range))
                {
                    var page = new SheetImageRenderer2(pageNumber++, worksheet, range, options, render, sheetPageIndex);
                    pages.Add(page);
                }
                sheetPageIndex++;
            }
        }

        return pages;
    }

    private CellArea[] GetPageBreakAreas(Worksheet worksheet)
    {
        var sheet = worksheet;
        // Uses the same options object that GetParts gives each SheetRender.
        return sheet.GetPrintingPageBreaks(options);
    }
}

/*
 * Builds the page list for a workbook. For each worksheet, with hidden ones included only when the
 * setting allows, it asks Aspose.Cells for the cell areas of the printed pages under the given
 * print options. Each area that yields a range becomes a SheetImageRenderer2, and all pages of one
 * sheet share a single SheetRender.
 */
using System.Collections.Generic;
using Aspose.Cells;
using Aspose.Cells.Rendering;
using GalnoRas.Viewer.Logging;

internal sealed class WorkbookPageProvider : CellRangeProviderBase, IPartsProvider
{
    private readonly Workbook _workbook;
    private readonly ImageOrPrintOptions _printOptions;
    private readonly bool _includeHiddenWorksheets;

    public WorkbookPageProvider(ILogger logger, Workbook workbook, ImageOrPrintOptions printOptions, bool includeHiddenWorksheets)
        : base(logger)
    {
        _workbook = workbook;
        _printOptions = printOptions;
        _includeHiddenWorksheets = includeHiddenWorksheets;
    }

    public List<SheetImageRenderer2> GetParts()
    {
        var pages = new List<SheetImageRenderer2>();
        var pageIndex = 0;

        foreach (Worksheet worksheet in _workbook.Worksheets)
        {
            // Hidden worksheets are skipped unless hidden ones are included.
            if (!worksheet.IsVisible && !_includeHiddenWorksheets)
                continue;

            var sheetRender = new SheetRender(worksheet, _printOptions);

            var pageInSheetIndex = 0;

            var cellAreas = GetPageAreas(worksheet);
            foreach (var cellArea in cellAreas)
            {
                var rowIndex = cellArea.StartRow;
                var columnIndex = cellArea.StartColumn;
                // The bounds are inclusive, so rows 4 to 9 give 6 rows.
                var totalRows = cellArea.EndRow - cellArea.StartRow + 1;
                var totalColumns = cellArea.EndColumn - cellArea.StartColumn + 1;

                // pageIndex advances only when a range is created and stays gapless across sheets;
                // pageInSheetIndex numbers the renderer's pages and restarts at 0 for each sheet.
                if (TryCreateRangeByIndex(worksheet, rowIndex, columnIndex, totalRows, totalColumns, out var printArea))
                {
                    var pageInfo = new SheetImageRenderer2(pageIndex++, worksheet, printArea, _printOptions,
                        sheetRender, pageInSheetIndex);
                    pages.Add(pageInfo);
                }
                // Advances even when no range was created, so the index stays equal to the area's
                // position in cellAreas.
                pageInSheetIndex++;
            }
        }

        return pages;
    }

    private CellArea[] GetPageAreas(Worksheet worksheet)
    {
        // Returns one CellArea for each printed page of the sheet under the print options.
        return worksheet.GetPrintingPageBreaks(_printOptions);
    }
}

using GalnoRas.Viewer.Logging;
using System.Collections.Generic;
using Aspose.Cells;
using Aspose.Cells.Rendering;

internal sealed class WorkbookPageProvider : CellRangeResolver, IItemProvider
{
    private readonly Workbook workbook;
    private readonly ImageOrPrintOptions renderingOptions;
    private readonly bool renderHiddenSheets;

    public WorkbookPageProvider(ILogger logger, Workbook workbook, ImageOrPrintOptions renderingOptions, bool renderHiddenSheets) : base(logger)
    {
        this.workbook = workbook;
        this.renderingOptions = renderingOptions;
        this.renderHiddenSheets = renderHiddenSheets;
    }

    /// <summary>
    /// Creates collection of <see cref="SheetRenderJob"/> instances which can be used for creation of page images.
    /// </summary>
    /// <returns>Collection of <see cref="SheetRenderJob"/> instances.</returns>
    public List<SheetRenderJob> GetItems()
    {
        var items = new List<SheetRenderJob>();
        // Counts across all sheets, giving each job a workbook-wide index, while i restarts at 0
        // for every sheet.
        int fileStreamIndex = 0;

        foreach (Worksheet sheet in workbook.Worksheets)
        {
            // Hidden sheets yield no jobs unless renderHiddenSheets is set.
            if (sheet.IsVisible == false && !renderHiddenSheets)
                continue;
            // One renderer per sheet is shared by all jobs of that sheet.
            var renderer = new SheetRender(sheet, renderingOptions);
            var areas = GetPageAreas(sheet);
            var i = 0;
            foreach (var area in areas)
            {
                int row = area.StartRow;
                int column = area.StartColumn;
                // The +1 treats end row and end column as inclusive: StartRow 0 and EndRow 49 give
                // 50 rows.
                int rowCount = area.EndRow - area.StartRow + 1;
                int columnCount = area.EndColumn - area.StartColumn + 1;
                Range range;
                // An area whose range cannot be created is skipped without using up a job index;
                // i still moves on, as it numbers the renderer's pages.
                if (TryCreateRangeAt(sheet, row, column, rowCount, columnCount, out range))
                {
                    var fileStream = new SheetRenderJob(fileStreamIndex++, sheet, range, renderingOptions, renderer, i);
                    items.Add(fileStream);
                }
                i++;
            }
        }
        return items;
    }

    private CellArea[] GetPageAreas(Worksheet sheet)
    {
        return sheet.GetPrintingPageBreaks(renderingOptions);
    }
}

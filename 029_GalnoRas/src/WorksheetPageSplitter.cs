/*
 * Turns a workbook into render jobs. GetItems walks the worksheets and skips those excluded by
 * visibility or emptiness. AddWorksheet then either adds the whole sheet or cuts it into a grid of
 * ranges of at most rowsPerPage by columnsPerPage cells. The count helpers treat a sheet smaller
 * than a page as one full page. Both per-page values are used as divisors, so zero for either ends
 * in a DivideByZeroException.
 */
using System;
using System.Collections.Generic;
using Aspose.Cells;
using GalnoRas.Viewer.Logging;

internal sealed class WorksheetPageSplitter : CellRangeResolver, IItemProvider
{
    private readonly Workbook workbook;
    private readonly int rowsPerPage;
    private readonly int columnsPerPage;
    private readonly bool renderHiddenSheets;
    public WorksheetPageSplitter(ILogger logger, Workbook book, int rows, int columns, bool includeHidden) : base(logger)
    {
        workbook = book;
        rowsPerPage = rows;
        columnsPerPage = columns;
        renderHiddenSheets = includeHidden;
    }
    public List<SheetRenderJob> GetItems()
    {
        WorksheetCollector collector = new WorksheetCollector();
        foreach (Worksheet worksheet in workbook.Worksheets)
        {
            // && binds tighter than ||. A sheet is skipped when it is hidden and hidden sheets are
            // off, or when it has no cells, whatever its visibility.
            if (!worksheet.IsVisible && !renderHiddenSheets || WorksheetBounds.HasNoCells(worksheet))
            {
                continue;
            }
            AddWorksheet(collector, worksheet);
        }
        return collector.GetItems();
    }
    private void AddWorksheet(WorksheetCollector collector, Worksheet worksheet)
    {
        WorksheetBounds bounds = WorksheetBounds.FromWorksheet(worksheet);
        int rowPages = GetRowPageCount(bounds);
        int columnPages = GetColumnPageCount(bounds);
        // With one page in total, the sheet is added whole if it has content and nothing is added
        // otherwise; the grid loop is never used.
        if (rowPages * columnPages == 1)
        {
            if (SpreadsheetRenderer.HasContent(worksheet))
            {
                collector.AddSheet(worksheet);
                return;
            }
        }
        else
        {
            // Rows form the outer loop, so ranges are added one band of rows at a time, left to
            // right within each band. A range is dropped when it cannot be created or is blank.
            for (int rowPage = 0; rowPage < rowPages; rowPage++)
            {
                for (int columnPage = 0; columnPage < columnPages; columnPage++)
                {
                    WorksheetPageSplitter.RowSpan rowSpan = GetRowSpan(bounds, rowPage);
                    WorksheetPageSplitter.ColumnSpan columnSpan = GetColumnSpan(bounds, columnPage);
                    Range range;
                    if (TryCreateRangeAt(worksheet, rowSpan.start, columnSpan.start, rowSpan.length, columnSpan.length, out range) && !SpreadsheetRenderer.IsRangeBlank(worksheet, range))
                    {
                        collector.AddRange(worksheet, range);
                    }
                }
            }
        }
    }
    private WorksheetPageSplitter.ColumnSpan GetColumnSpan(WorksheetBounds bounds, int pageIndex)
    {
        // Example: with 250 columns and 100 per page, page 2 starts at 200 and its end of 299 is
        // clamped to 249, giving a length of 50; page 0 gives start 0 and length 100. Starts are
        // the page offset from 0, because only the counts of the bounds are used.
        int columnCount = GetColumnCount(bounds);
        int lastColumn = (columnCount - 1);
        int start = pageIndex * columnsPerPage;
        int end = start + columnsPerPage - 1;
        if (end > lastColumn)
        {
            end = lastColumn;
        }
        int length;
        if (end < (columnsPerPage - 1))
        {
            length = columnCount;
        }
        else
        {
            length = end - start + 1;
        }
        return new WorksheetPageSplitter.ColumnSpan(start, length);
    }
    private WorksheetPageSplitter.RowSpan GetRowSpan(WorksheetBounds bounds, int pageIndex)
    {
        // Same computation as GetColumnSpan, applied to rows with rowsPerPage.
        int rowCount = GetRowCount(bounds);
        int lastRow = (rowCount - 1);
        int start = pageIndex * rowsPerPage;
        int end = start + rowsPerPage - 1;
        if (end > lastRow)
        {
            end = lastRow;
        }
        int length;
        if (end < (rowsPerPage - 1))
        {
            length = rowCount;
        }
        else
        {
            length = end - start + 1;
        }
        return new WorksheetPageSplitter.RowSpan(start, length);
    }
    private int GetRowPageCount(WorksheetBounds bounds)
    {
        int rowCount = GetRowCount(bounds);
        // Ceiling division: 250 rows at 100 per page gives 2, plus 1 for the remainder, so 3
        // pages.
        int pages = rowCount / rowsPerPage;
        if (rowCount % rowsPerPage > 0)
        {
            pages++;
        }
        return pages;
    }
    private int GetColumnPageCount(WorksheetBounds bounds)
    {
        int columnCount = GetColumnCount(bounds);
        int pages = columnCount / columnsPerPage;
        if (columnCount % columnsPerPage > 0)
        {
            pages++;
        }
        return pages;
    }
    private int GetRowCount(WorksheetBounds bounds)
    {
        int rowCount = bounds.GetRowCount();
        // Pads up to one full page. A 30-row sheet with 100 rows per page is therefore handled as
        // 100 rows, yields 1 page, and its range spans 100 rows.
        if (rowCount < rowsPerPage)
        {
            return rowsPerPage;
        }
        return rowCount;
    }
    private int GetColumnCount(WorksheetBounds bounds)
    {
        int columnCount = bounds.GetColumnCount();
        if (columnCount < columnsPerPage)
        {
            return columnsPerPage;
        }
        return columnCount;
    }
    /// <summary>
    /// A start index and a length, as passed to TryCreateRangeAt.
    /// </summary>
    private struct ColumnSpan
    {
        public readonly int start;
        public readonly int length;
        public ColumnSpan(int startColumn, int columnLength) {
            start = startColumn;
            length = columnLength;
        }
    }
    private struct RowSpan
    {
        public readonly int start;
        public readonly int length;
        public RowSpan(int startRow, int rowLength) {
            start = startRow;
            length = rowLength;
        }
    }
}

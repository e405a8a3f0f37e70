/*
 * Extracts text, image and hyperlink areas from an Aspose.Cells workbook, treating each worksheet
 * as one page addressed by its worksheet index. The three public Get…Areas methods share one rule:
 * a page index selects that single worksheet, and null selects every worksheet in order. Text and
 * image positions are computed directly from pixel column widths and row heights over the used
 * data range. Hyperlinks instead go through SheetMetrics objects cached per worksheet index in
 * _worksheetsMap. A candidate area is kept only if AreaFilter accepts its rectangle, and for text,
 * its value too.
 */
using Aspose.Cells;
using Aspose.Cells.Drawing;
using GalnoRas.Comparison.Options;
using GalnoRas.Parser.Data;
using GalnoRas.Parser.Options;
using System;
using System.Collections.Generic;
using System.Globalization;

internal sealed partial class WorkbookPageExtractor
{
    private readonly Workbook _workbook;
    /// <summary>
    /// Cache of SheetMetrics by worksheet index, filled lazily by GetRenderer and never cleared, so
    /// the metrics reflect the sheet as it was on first use.
    /// </summary>
    private readonly Dictionary<int, SheetMetrics> _worksheetsMap;
    public WorkbookPageExtractor(Workbook workbook)
    {
        _workbook = workbook;
        _worksheetsMap = new Dictionary<int, SheetMetrics>();
    }
    /// <summary>Gets raw text.</summary>
    /// <param name="pageIndex">Page index to extract text or null to extract all text.</param>
    /// <param name="areaOptions">Options to use.</param>
    /// <returns>Extracted text.</returns>
    public IList<PageTextArea> GetTextAreas(int? pageIndex, PageAreaOptions areaOptions)
    {
        List<PageTextArea> textAreas = new List<PageTextArea>();
        // Example: with three worksheets, null gives start 0 and end 2, so all three sheets are
        // read; a pageIndex of 1 gives start and end 1, so only one sheet is read.
        int start = pageIndex != null ? (int)pageIndex : 0;
        int end = pageIndex != null ? (int)pageIndex : _workbook.Worksheets.Count - 1;

        for (int i = start; i <= end; i++)
        {
            textAreas.AddRange(GetText(_workbook.Worksheets[i], areaOptions));
        }

        return textAreas;
    }
    /// <summary>
    /// Gets image areas.
    /// </summary>
    /// <param name="pageIndex">Page index to extract images or null to extract images from all pages.</param>
    /// <param name="areaOptions">Options to use.</param>
    /// <returns>Image areas.</returns>
    public IList<PageImageArea> GetImageAreas(int? pageIndex, PageAreaOptions areaOptions)
    {
        List<PageImageArea> imageAreas = new List<PageImageArea>();

        int start = pageIndex != null ? (int)pageIndex : 0;
        int end = pageIndex != null ? (int)pageIndex : _workbook.Worksheets.Count - 1;

        for (int i = start; i <= end; i++)
        {
            imageAreas.AddRange(GetImages(_workbook.Worksheets[i], areaOptions));
        }

        return imageAreas;
    }
    /// <summary>
    /// Gets hyperlinks.
    /// </summary>
    /// <param name="pageIndex">Page index to extract hyperlinks or null to extract hyperlinks from all pages.</param>
    /// <param name="areaOptions">Options to use.</param>
    /// <returns>Hyperlinks.</returns>
    public IList<PageHyperlinkArea> GetHyperlinkAreas(int? pageIndex, PageAreaOptions areaOptions)
    {
        SheetMetrics renderer;
        List<PageHyperlinkArea> hyperlinkAreas = new List<PageHyperlinkArea>();
        int start = pageIndex != null ? (int)pageIndex : 0;
        int end = pageIndex != null ? (int)pageIndex : _workbook.Worksheets.Count - 1;
        // Same inclusive range as the other two methods, walked through IntRangeEnumerator instead
        // of a for loop.
        IntRangeEnumerator pages = new IntRangeEnumerator(start, end);

        while (pages.MoveNext())
        {
            int i = pages.Current.Value;
            // Metrics are built once per worksheet and reused for later calls with the same index.
            renderer = GetRenderer(i);
            foreach (Hyperlink h in _workbook.Worksheets[i].Hyperlinks)
            {
                // The position comes from the hyperlink range's start column and start row. The
                // size comes from the two-argument GetX and GetY, taken over the start-to-end
                // column and row.
                Point location = new Point(renderer.GetX(h.Area.StartColumn), renderer.GetY(h.Area.StartRow));
                Size size = new Size(
                        renderer.GetX(h.Area.StartColumn, h.Area.EndColumn),
                        renderer.GetY(h.Area.StartRow, h.Area.EndRow));
                Rectangle area = new Rectangle(location, size);
                if (AreaFilter.Verify(area, areaOptions))
                {
                    // The page here comes from SheetMetrics.GetPage, whereas text and image
                    // extraction each build a fresh Page.
                    PageHyperlinkArea pageHyperlinkArea = new PageHyperlinkArea(h.TextToDisplay, h.Address, renderer.GetPage(), area);
                    hyperlinkAreas.Add(pageHyperlinkArea);
                }
            }
        }

        return hyperlinkAreas;
    }
    // Returns the text of cells, followed by the text of shapes.
    private IList<PageTextArea> GetText(Worksheet workSheet, PageAreaOptions areaOptions)
    {
        // Page size is the sum of the used columns' widths and the used rows' heights.
        Page page = new Page(workSheet.Index, new Size(GetWorksheetWidth(workSheet), GetWorksheetHeight(workSheet)));
        int maxCol = GetWorksheetMaxCol(workSheet);
        int maxRow = GetWorksheetMaxRow(workSheet);
        List<PageTextArea> result = new List<PageTextArea>();

        for (int row = 0; row <= maxRow; row++)
        {
            for (int col = 0; col <= maxCol; col++)
            {
                Cell cell = workSheet.Cells[row, col];
                double width = 0;
                double height = 0;
                // A merged range is emitted once, at its top-left cell, with the summed size of
                // all its columns and rows; its other cells are skipped. Example: a range at row
                // 2, column 1 spanning two columns is reported at (2,1) with the width of columns
                // 1 and 2, and cell (2,2) is skipped.
                if (cell.IsMerged)
                {
                    Range range = cell.GetMergedRange();
                    if ((range.FirstRow != row) || (range.FirstColumn != col))
                    {
                        continue;
                    }
                    for (int i = 0; i < range.ColumnCount; i++)
                    {
                        width += workSheet.Cells.GetColumnWidthPixel(range.FirstColumn + i);
                    }
                    for (int i = 0; i < range.RowCount; i++)
                    {
                        height += workSheet.Cells.GetRowHeightPixel(range.FirstRow + i);
                    }
                }
                else
                {
                    width = workSheet.Cells.GetColumnWidthPixel(col);
                    height = workSheet.Cells.GetRowHeightPixel(row);
                }
                // x and y are rebuilt from column 0 and row 0 for each cell. Example: a cell in
                // column 2 gets x = width of column 0 + width of column 1.
                double x = 0;
                for (int i = 0; i < col; i++)
                {
                    x += workSheet.Cells.GetColumnWidthPixel(i);
                }
                double y = 0;
                for (int i = 0; i < row; i++)
                {
                    y += workSheet.Cells.GetRowHeightPixel(i);
                }
                // Values are converted with the current culture, so numbers and dates read as the
                // running culture formats them. Null or empty values are dropped.
                string value = Convert.ToString(cell.Value, CultureInfo.CurrentCulture);
                if (!string.IsNullOrEmpty(value))
                {
                    Rectangle area = new Rectangle(new Point(x, y), new Size(width, height));
                    // Both the rectangle and the text must pass AreaFilter; the text overload
                    // receives null when areaOptions is not a PageTextAreaOptions.
                    if (AreaFilter.Verify(area, areaOptions) && AreaFilter.Verify(value, areaOptions as PageTextAreaOptions))
                    {
                        result.Add(new PageTextArea(value, page, area));
                    }
                }
            }
        }
        // Shape text is appended after all cell text, so results list cells row by row and then
        // shapes.
        result.AddRange(GetShapeText(workSheet, areaOptions));
        return result;
    }
    // Returns text by shapes.
    private IList<PageTextArea> GetShapeText(Worksheet workSheet, PageAreaOptions areaOptions)
    {
        Page page = new Page(workSheet.Index, new Size(GetWorksheetWidth(workSheet), GetWorksheetHeight(workSheet)));
        List<PageTextArea> result = new List<PageTextArea>();
        foreach (Shape shape in workSheet.Shapes)
        {
            // Shapes use their own Left, Top, Width and Height, not the summed column and row
            // sizes used for cells.
            Rectangle area = new Rectangle(new Point(shape.Left, shape.Top), new Size(shape.Width, shape.Height));
            string value = shape.Text;
            if (!string.IsNullOrEmpty(value) && AreaFilter.Verify(area, areaOptions) && AreaFilter.Verify(value, areaOptions as PageTextAreaOptions))
            {
                result.Add(new PageTextArea(value, page, area));
            }
        }
        return result;
    }
    // Gets images.
    private IList<PageImageArea> GetImages(Worksheet workSheet, PageAreaOptions areaOptions)
    {
        Page page = new Page(workSheet.Index, new Size(GetWorksheetWidth(workSheet), GetWorksheetHeight(workSheet)));
        List<PageImageArea> result = new List<PageImageArea>();
        foreach (Picture picture in workSheet.Pictures)
        {
            Rectangle area = new Rectangle(new Point(picture.X, picture.Y), new Size(picture.Width, picture.Height));
            if (AreaFilter.Verify(area, areaOptions))
            {
                // The using block disposes stream once the PageImageArea has been constructed and
                // added. The image type is mapped through SpreadsheetLoader.ToFileType.
                using (System.IO.Stream stream = AreaFilter.ByteArrayToStream(picture.Data))
                {
                    result.Add(new PageImageArea(PassThroughStreams.ReturnStream(stream), SpreadsheetLoader.ToFileType(picture.ImageType), picture.RotationAngle, page, area));
                }
            }
        }
        return result;
    }
    // Gets worksheet max column.
    private int GetWorksheetMaxCol(Worksheet workSheet)
    {
        // The index of the last column holding data; the loops that use it include this index.
        return workSheet.Cells.MaxDataColumn;
    }
    // Gets worksheet max row.
    private int GetWorksheetMaxRow(Worksheet workSheet)
    {
        return workSheet.Cells.MaxDataRow;
    }
    // Gets worksheet width.
    private double GetWorksheetWidth(Worksheet workSheet)
    {
        double result = 0;
        // The bound is re-read on each pass. When it is below zero the loop does not run and the
        // width is 0.
        for (int i = 0; i <= GetWorksheetMaxCol(workSheet); i++)
        {
            result += workSheet.Cells.GetColumnWidthPixel(i);
        }
        return result;
    }
    // Gets worksheet height.
    private double GetWorksheetHeight(Worksheet workSheet)
    {
        double result = 0;
        for (int i = 0; i <= GetWorksheetMaxRow(workSheet); i++)
        {
            result += workSheet.Cells.GetRowHeightPixel(i);
        }
        return result;
    }
    // Gets the metrics of a certain worksheet.
    private SheetMetrics GetRenderer(int index)
    {
        // The first request for an index builds its SheetMetrics; later requests return the cached
        // instance.
        if (!_worksheetsMap.ContainsKey(index))
        {
            _worksheetsMap[index] = new SheetMetrics(this, index);
        }
        return _worksheetsMap[index];
    }
    // Holds the column widths and row heights of a worksheet.
    private sealed partial class SheetMetrics
    {
        // The column widths array
        private readonly double[] _columnWidths;
        // The row heights array
        private readonly double[] _rowHeights;
        // The page.
        private readonly Page _page;
        // Constructor.
        public SheetMetrics(WorkbookPageExtractor owner, int index)
        {
            Worksheet worksheet = owner._workbook.Worksheets[index];
            double width = 0;
            // Length MaxDataColumn + 1 covers columns 0 through MaxDataColumn, so array index
            // equals column number; for example, a last data column of 4 gives five widths.
            _columnWidths = new double[worksheet.Cells.MaxDataColumn + 1];
            for (int i = 0; i < _columnWidths.Length; i++)
            {
                _columnWidths[i] = worksheet.Cells.GetColumnWidthPixel(i);
                width += _columnWidths[i];
            }
            double height = 0;
            // Rows follow the same rule as columns: one height per row up to MaxDataRow, summed
            // into the page height.
            _rowHeights = new double[worksheet.Cells.MaxDataRow + 1];
            for (int i = 0; i < _rowHeights.Length; i++)
            {
                _rowHeights[i] = worksheet.Cells.GetRowHeightPixel(i);
                height += _rowHeights[i];
            }
            // The page is numbered by worksheet index and sized by the summed widths and heights,
            // the same size that text and image extraction compute.
            _page = new Page(index, new Size(width, height));
        }
    }
}

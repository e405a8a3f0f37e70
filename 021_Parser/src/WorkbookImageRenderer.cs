/*
 * Renders workbook sheets to images, writing each one to a stream from the options' factory and
 * then passing it to the release callback or closing it. Without a page renderer callback,
 * Aspose.Cells paginates every worksheet and images are numbered from 1 across the whole workbook.
 * With a callback, each selected sheet is cut into row and column bands. Each band pair is set as
 * the print area and rendered as one image, and the callback is told the band counts first. All
 * renders share the rendering options built in the constructor.
 */
using Aspose.Cells;
using Aspose.Cells.Drawing;
using Aspose.Cells.Rendering;
using GalnoRas.Parser.Options;
using System.Collections.Generic;
using ImageType = Aspose.Cells.Drawing.ImageType;
using System.IO;

internal sealed class WorkbookImageRenderer : PageRenderer
{
    /// <summary>
    /// Filled once in the static constructor with the three supported preview formats.
    /// </summary>
    private static Dictionary<PreviewOptions.PreviewFormats, ImageType> imageTypeMap;
    private readonly Workbook workbook;
    private readonly ImageOrPrintOptions renderingOptions;

    static WorkbookImageRenderer()
    {
        imageTypeMap = new Dictionary<PreviewOptions.PreviewFormats, ImageType>();
        imageTypeMap[PreviewOptions.PreviewFormats.BMP] = ImageType.Bmp;
        imageTypeMap[PreviewOptions.PreviewFormats.PNG] = ImageType.Png;
        imageTypeMap[PreviewOptions.PreviewFormats.JPEG] = ImageType.Jpeg;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="WorkbookImageRenderer"/> class.
    /// </summary>
    public WorkbookImageRenderer(PreviewSettings context, Workbook workbook) 
        : base(context)
    {
        this.workbook = workbook;
        renderingOptions = new ImageOrPrintOptions();

        // Set image options
        renderingOptions.ImageType = GetImageFormatWithoutDoc();
        // The same resolution from the options is used in both directions.
        renderingOptions.HorizontalResolution = GetOptions().GetResolution();
        renderingOptions.VerticalResolution = GetOptions().GetResolution();

        if (GetOptions().GetRenderer() != null)
        {
            // With a renderer callback, each image covers exactly the print area set for its band,
            // on one page.
            renderingOptions.OnlyArea = true;
            renderingOptions.OnePagePerSheet = true;
        }
        else
        {
            renderingOptions.OnlyArea = false;
            renderingOptions.OnePagePerSheet = false;
        }

        if (context.HasPagesToRender())
        {
            renderingOptions.SetDesiredSize(context.GetFirstPage(), context.GetLastPage());
        }

        // Set the image format
        renderingOptions.ImageType = imageTypeMap[context.GetFormats()];
    }

    protected override int GetPageCount()
    {
        // A page here is a worksheet, so this counts sheets, not rendered images.
        return workbook.Worksheets.Count;
    }

    public override void RenderAllPages()
    {
        if (GetOptions().GetRenderer() == null)
            RenderAllSheets();
        else
            RenderSheetsByPage();
    }

    protected override void WritePage(int pageIndex, Stream imageStream)
    {
    }

    private static double[] GetWidthSizes(Worksheet worksheet)
    {
        // Holds one entry per column index from 0 to Cells.MaxColumn, in inches; GetHeightSizes
        // does the same for rows.
        double[] widths = new double[worksheet.Cells.MaxColumn + 1];
        for (int i = 0; i < widths.Length; i++)
        {
            widths[i] = worksheet.Cells.GetColumnWidthInch(i);
        }
        return widths;
    }

    private static double[] GetHeightSizes(Worksheet worksheet)
    {
        double[] heights = new double[worksheet.Cells.MaxRow + 1];
        for (int i = 0; i < heights.Length; i++)
        {
            heights[i] = worksheet.Cells.GetRowHeightInch(i);
        }
        return heights;
    }    

    private static IList<int> GetIndexes(double maxSize, double[] sizes)
    {
        // Splits greedily into bands. A new band starts at the index where the running total would
        // pass maxSize, but never before anything has been added, so an item larger than maxSize
        // gets a band of its own. For example, maxSize 10 with sizes {4,4,4,12,3} gives {0,2,3,4},
        // and empty sizes give {0}.
        IList<int> indexes = new List<int>();
        indexes.Add(0);

        double currentSize = 0;
        for (int i = 0; i < sizes.Length; i++)
        {
            double delta = sizes[i];

            if ((delta + currentSize) > maxSize && currentSize > 0)
            {
                indexes.Add(i);
                currentSize = 0;
            }

            currentSize += delta;
        }

        return indexes;
    }

    private void RenderAllSheets()
    {
        int pageCount = GetPageCount();
        int pageIndex = 0;
        // Sheets are passed as 1-based numbers, and the image index each sheet returns seeds the
        // next sheet, so numbering runs on across sheets.
        for (int i = 1; i <= pageCount; i++)
        {
            pageIndex = RenderSheet(pageIndex, i);
        }
    }

    private int RenderSheet(int lastImageIndex, int sheetIndex)
    {
        int imageIndex = lastImageIndex;

        SheetRender render = new SheetRender(workbook.Worksheets[sheetIndex - 1], renderingOptions);
        for (int pageIndex = 0; pageIndex < render.PageCount; pageIndex++)
        {
            Stream stream = null;
            try
            {
                // Incremented before the filter, so skipped pages still use up their number and
                // the first image gets 1.
                imageIndex++;

                // skip page image if it listed explicitly in parameters and not listed in this list
                if (GetOptions().GetPageNumbers() != null && System.Array.IndexOf(GetOptions().GetPageNumbers(), imageIndex) == -1)
                    continue;

                // get stream from factory
                stream = GetOptions().GetCreateStream()(imageIndex);
                // render image to this stream
                render.ToImage(pageIndex, stream);
            }
            finally
            {
                // drop stream if we work with in-memory images, else close it, even when rendering fails
                if (stream != null)
                {
                    if (GetOptions().GetReleaseStream() != null)
                        GetOptions().GetReleaseStream()(imageIndex, stream);
                    else
                        stream.Close();
                }
            }
        }

        // return last index
        return imageIndex;
    }

    private void RenderSheetsByPage()
    {
        foreach (Worksheet sheet in workbook.Worksheets)
        {
            // skip worksheet that is not selected
            if (GetOptions().GetPageNumbers() != null && System.Array.IndexOf(GetOptions().GetPageNumbers(), sheet.Index + 1) < 0)
                continue;

            // get available size
            double width = sheet.PageSetup.PaperHeight - sheet.PageSetup.LeftMarginInch - sheet.PageSetup.RightMarginInch;
            double height = sheet.PageSetup.PaperWidth - sheet.PageSetup.TopMarginInch - sheet.PageSetup.BottomMarginInch;

            double[] widths = GetWidthSizes(sheet);
            double[] heights = GetHeightSizes(sheet);

            // get indices
            IList<int> xIndices = GetIndexes(width, heights);
            IList<int> yIndices = GetIndexes(height, widths);

            // fire render page started event if we've have a handler
            if (GetOptions().GetRenderer() != null)
            {
                // The handler learns the 1-based sheet number and the counts of row and column
                // bands before any image of that sheet is written.
                PageRenderInfo renderInfo = new PageRenderInfo(sheet.Index + 1, xIndices.Count, yIndices.Count);
                GetOptions().GetRenderer()(renderInfo);
            }

            RenderSheet(sheet, xIndices, yIndices);
        }
    }

    private void RenderSheet(Worksheet worksheet, 
        IList<int> startRowIndices, IList<int> startColumnIndices)
    {
        // Starts at -1 so the first band pair gets index 0, and indices restart for each sheet.
        int pageIndex = -1;
        for (int i = 0; i < startRowIndices.Count; i++)
        {
            int startRowIndex = startRowIndices[i];
            // A band ends one row before the next start. The last band runs to the last data row,
            // or to its own start row if that is further. For example, starts {0,20} with
            // MaxDataRow 35 give rows 0–19 and 20–35.
            int endRowIndex = i + 1 < startRowIndices.Count 
                ? startRowIndices[i + 1] - 1 : System.Math.Max(startRowIndex, worksheet.Cells.MaxDataRow);

            for (int j = 0; j < startColumnIndices.Count; j++)
            {
                int startColumnIndex = startColumnIndices[j];
                int endColumnIndex = j + 1 < startColumnIndices.Count
                    ? startColumnIndices[j + 1] - 1 : System.Math.Max(startColumnIndex, worksheet.Cells.MaxDataColumn);

                string startCell = CellsHelper.CellIndexToName(startRowIndex, startColumnIndex);
                string endCell = CellsHelper.CellIndexToName(endRowIndex, endColumnIndex);

                // The worksheet's print area is overwritten for each band and stays set to the
                // last one after rendering.
                worksheet.PageSetup.PrintArea = string.Format(ResourceStrings.PrintAreaFormat, startCell, endCell);

                pageIndex++;
                RenderWorksheet(worksheet, pageIndex);
            }
        }
    }

    private void RenderWorksheet(Worksheet worksheet, int pageIndex)
    {
        // get output stream
        SheetRender render = new SheetRender(worksheet, renderingOptions);
        // Only page 0 is rendered, relying on the OnePagePerSheet setting from the constructor so
        // that the whole print area fits one image.
        Stream stream = GetOptions().GetCreateStream()(pageIndex);

        try
        {
            // render into the stream
            render.ToImage(0, stream);
        }
        finally
        {
            // The stream is disposed unless a release callback takes it, even when rendering
            // throws.
            if (GetOptions().GetReleaseStream() == null)
                stream.Dispose();
            else
                // return stream ownership to the caller if we have a callback
                GetOptions().GetReleaseStream()(pageIndex, stream);
        }
    }

    private ImageType GetImageFormatWithoutDoc()
    {
        // Any format other than BMP or JPEG falls back to PNG.
        if (GetOptions().GetFormats() == PreviewOptions.PreviewFormats.BMP)
            return ImageType.Bmp;
        else if (GetOptions().GetFormats() == PreviewOptions.PreviewFormats.JPEG)
            return ImageType.Jpeg;
        else
            return ImageType.Png;
    }
}

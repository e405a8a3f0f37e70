/*
 * Describes one worksheet render job for Aspose.Cells and carries it out: saving the workbook,
 * rendering the first page to an image, rendering a prebuilt page at a given resolution, and
 * measuring page size in pixels. SaveWorkbook, RenderToStream and MeasurePage first change the
 * workbook's selection, active sheet and print area. Those changes persist for later operations on
 * the same workbook.
 */
using System.IO;
using System.Runtime.InteropServices;
using Aspose.Cells;
using Aspose.Cells.Drawing;
using Aspose.Cells.Rendering;
using GalnoRas.Viewer.Exceptions;

internal sealed class SheetRenderJob
{
    private readonly Worksheet _worksheet;
    private readonly int _sheetIndex;
    private readonly Range _printRange;
    private readonly bool _isWholeSheet;
    private readonly ImageOrPrintOptions _imageOptions;
    private readonly SheetRender _sheetRender;
    private readonly int _pageIndex;

    public SheetRenderJob(int sheetIndex, Worksheet worksheet)
    {
        _sheetIndex = sheetIndex;
        _worksheet = worksheet;
        _isWholeSheet = true;
        // For a whole sheet the range is the sheet's maximum display range. It is used only by
        // ToString, because PrepareSheet clears the print area rather than using this range.
        _printRange = worksheet.Cells.MaxDisplayRange;
    }

    public SheetRenderJob(int sheetIndex, Worksheet worksheet, Range printRange)
    {
        _sheetIndex = sheetIndex;
        _worksheet = worksheet;
        _isWholeSheet = false;
        _printRange = printRange;
    }

    /// <summary>
    /// Only this constructor sets the image options, renderer and page index. With the other
    /// constructors these stay null and zero, so RenderImage, RenderImageWithQuality and
    /// MeasureSheet throw NullReferenceException.
    /// </summary>
    public SheetRenderJob(int sheetIndex, Worksheet worksheet, Range printRange, ImageOrPrintOptions imageOptions, SheetRender sheetRender, int pageIndex)
    {
        _sheetIndex = sheetIndex;
        _worksheet = worksheet;
        _isWholeSheet = false;
        _printRange = printRange;
        _imageOptions = imageOptions;
        _sheetRender = sheetRender;
        _pageIndex = pageIndex;
    }

    public Worksheet GetSheet()
    {
        return _worksheet;
    }

    public string SheetName()
    {
        return GetSheet().Name;
    }

    public int SheetIndex()
    {
        return _sheetIndex;
    }

    public Range PrintRange()
    {
        return _printRange;
    }

    public bool IsWholeSheet()
    {
        return _isWholeSheet;
    }

    public ImageOrPrintOptions ImageOptions()
    {
        return _imageOptions;
    }

    public SheetRender SheetRenderer()
    {
        return _sheetRender;
    }

    public int GetPageIndex()
    {
        return _pageIndex;
    }

    private void PrepareSheet()
    {
        GetSheet().IsSelected = true;
        GetSheet().Workbook.Worksheets.ActiveSheetIndex = GetSheet().Index;
        // An empty print area leaves the whole sheet printable; otherwise the range's address
        // limits output to that range.
        GetSheet().PageSetup.PrintArea = IsWholeSheet() ? string.Empty : PrintRange().Address;
    }

    public void SaveWorkbook(Stream stream, SaveOptions options)
    {
        PrepareSheet();
        GetSheet().Workbook.Save(stream, options);
    }

    public void RenderToStream(Stream stream, ImageOrPrintOptions options)
    {
        PrepareSheet();
        // Page 0 is rendered with a new renderer built after PrepareSheet. Both Aspose.Cells
        // errors and ExternalException become a GalnoRasViewerException with the same looked-up
        // message, and the original exception is not kept as the inner exception.
        var render = new SheetRender(GetSheet(), options);
        try
        {
            render.ToImage(0, stream);
        }
        catch (CellsException)
        {
            throw new GalnoRasViewerException(StringTable.Lookup(678706052));
        }
        catch (ExternalException)
        {
            throw new GalnoRasViewerException(StringTable.Lookup(678706052));
        }
    }

    public void RenderImage(Stream stream, int horizontalResolution, int verticalResolution)
    {
        try
        {
            // The shared options object is changed in place and not restored. Quality is set only
            // on the JPEG path, so after a JPEG call a later PNG call still carries the last
            // quality value.
            ImageOptions().ImageType = ImageType.Png;
            ImageOptions().HorizontalResolution = horizontalResolution;
            ImageOptions().VerticalResolution = verticalResolution;
            SheetRenderer().ToImage(GetPageIndex(), stream);
        }
        catch (CellsException)
        {
            throw new GalnoRasViewerException(StringTable.Lookup(678706052));
        }
        catch (ExternalException)
        {
            throw new GalnoRasViewerException(StringTable.Lookup(678706052));
        }
    }

    public void RenderImageWithQuality(Stream stream, int quality, int horizontalResolution, int verticalResolution)
    {
        try
        {
            ImageOptions().ImageType = ImageType.Jpeg;
            ImageOptions().HorizontalResolution = horizontalResolution;
            ImageOptions().VerticalResolution = verticalResolution;
            ImageOptions().Quality = quality;
            SheetRenderer().ToImage(GetPageIndex(), stream);
        }
        catch (CellsException)
        {
            throw new GalnoRasViewerException(StringTable.Lookup(678706052));
        }
        catch (ExternalException)
        {
            throw new GalnoRasViewerException(StringTable.Lookup(678706052));
        }
    }

    public Pair<int> MeasurePage(GalnoRas.Viewer.Options.SpreadsheetOptions options, string defaultFont)
    {
        PrepareSheet();
        var imageOptions = CreateMeasureOptions(options, defaultFont);
        var render = new SheetRender(GetSheet(), imageOptions);
        if (render.PageCount == 0)
        {
            return new Pair<int>(0, 0);
        }

        // Sizes come back in inches and are converted at 96 dots per inch, with truncation. An 8.5
        // × 11 inch page gives 816 × 1056 pixels, and 2.37 inches gives 227. A sheet with no pages
        // returns 0 × 0.
        float[] size = render.GetPageSizeInch(0);
        int width = ToPixels(size[0], 96d);
        int height = ToPixels(size[1], 96d);
        return Pair<int>.FromInts(width, height);
    }

    public Pair<int> MeasureSheet()
    {
        if (SheetRenderer().PageCount == 0)
        {
            return new Pair<int>(0, 0);
        }

        float[] size = SheetRenderer().GetPageSizeInch(0);
        int width = ToPixels(size[0], 96d);
        int height = ToPixels(size[1], 96d);
        return Pair<int>.FromInts(width, height);
    }

    private static int ToPixels(double inches, double dpi)
    {
        return (int)(dpi * inches);
    }

    private ImageOrPrintOptions CreateMeasureOptions(GalnoRas.Viewer.Options.SpreadsheetOptions options, string defaultFont)
    {
        var imageOptions = new ImageOrPrintOptions();
        // One page per sheet makes page 0 span the whole print area, so the measured size covers
        // all of it. A non-empty default font takes the place of the workbook's own default font,
        // because CheckWorkbookDefaultFont is turned off.
        imageOptions.OnePagePerSheet = true;
        imageOptions.TextCrossType = SpreadsheetRenderer.ToTextCrossType(options.TextOverflowMode);
        if (!string.IsNullOrEmpty(defaultFont))
        {
            imageOptions.DefaultFont = defaultFont;
            imageOptions.CheckWorkbookDefaultFont = false;
        }
        return imageOptions;
    }

    public override string ToString()
    {
        return string.Format(StringTable.Lookup(678705998), SheetIndex(), PrintRange().Address);
    }
}

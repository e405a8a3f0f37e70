/*
 * Renders a single PDF page to a JPEG stream through the document of a PdfViewHandler.
 * CreateDevice builds a JpegDevice and copies font hinting, font analysis and the default font
 * name from the view options onto its rendering options. When original page size rendering is
 * enabled, CalculatePageSize picks the output dimensions from the configured width and height or
 * from the page itself.
 */
using System;
using System.IO;
using DraneZo.Devices;

internal sealed class PdfPageRenderer2 : JpgViewHandlerBase
{
    private readonly PdfViewHandler handler;

    private readonly Resolution resolution;

    private PdfViewHandler GetHandler()
    {
        return handler;
    }

    protected internal override void WritePageStream(int pageNumber, Stream imageStream)
    {
        DraneZo.Document doc = GetHandler().GetActiveDocument();
        try
        {
            // The page number is used directly as the index into doc.Pages.
            CreateDevice(pageNumber).Process(doc.Pages[pageNumber], imageStream);
        }
        catch (NullReferenceException exception)
        {
            // Only a NullReferenceException with this exact message is handled, by writing a
            // resized and rotated image at the document's page size; every other one is rethrown
            // unchanged.
            if (exception.Message.Equals(StringTable.Lookup(678677794)))
            {
                ImageUtils.SaveResizedRotated(imageStream, (int)doc.PageInfo.Width, (int)doc.PageInfo.Height);
            }
            else
            {
                throw;
            }
        }
    }

    private ImageDevice CreateDevice(int pageNumber)
    {
        JpegDevice jpegDevice = CreateJpegDevice(pageNumber);
        ((ImageDevice)jpegDevice).RenderingOptions.UseFontHinting = options.PdfOptions.EnableFontHinting;
        ((ImageDevice)jpegDevice).RenderingOptions.AnalyzeFonts = options.PdfOptions.IsFontAnalysisEnabled();
        // An empty or null default font name leaves the device's own default untouched.
        if (!string.IsNullOrEmpty(options.DefaultFontName))
        {
            ((ImageDevice)jpegDevice).RenderingOptions.DefaultFontName = options.DefaultFontName;
        }

        return jpegDevice;
    }

    private JpegDevice CreateJpegDevice(int pageNumber)
    {
        if (options.PdfOptions.RenderOriginalPageSize)
        {
            Pair<int> pageSize = CalculatePageSize(pageNumber);
            // Uses the computed width, height and resolution; the other branch passes only the
            // quality and lets the device size the image.
            return new JpegDevice(pageSize.First(), pageSize.Second(), resolution, (int)options.Quality);
        }
        return new JpegDevice((int)options.Quality);
    }

    /// <summary>
    /// When width and height are both set they are used as given. When only one is set,
    /// ImageUtils.CalculateSize derives the pair from the page's native size. When neither is set,
    /// the native size is returned.
    /// </summary>
    private Pair<int> CalculatePageSize(int pageNumber)
    {
        if (options.Width != 0 && options.Height != 0)
        {
            return new Pair<int>(options.Width, options.Height);
        }

        Pair<int> pageSize = GetHandler().GetPageSize(pageNumber);
        if (options.Width != 0 || options.Height != 0)
        {
            pageSize = ImageUtils.CalculateSize(options.Width, options.Height, pageSize.First(), pageSize.Second(), 0, 0);
        }

        return pageSize;
    }
}

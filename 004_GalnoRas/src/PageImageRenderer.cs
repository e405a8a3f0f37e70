/*
 * Renders one page of a PDF document, taken from the view handler, into a JPEG written to the
 * given stream. WritePage builds a JpegDevice from RenderSettings3. With RenderOriginalPageSize
 * set, the device gets an explicit pixel size, the resolution and the quality; otherwise it gets
 * only the quality. Font hinting and an optional default font are then applied. When the library
 * reports a null page, a placeholder image is written instead.
 */
using System;
using System.IO;
using DraneZo;
using DraneZo.Devices;
using Resolution = DraneZo.Devices.Resolution;

/// <summary>
/// Renders one PDF page to a JPEG stream through an DraneZo JpegDevice configured from
/// RenderSettings3.
/// </summary>
internal sealed class PageImageRenderer : JpgViewBase
{
    private readonly PdfViewHandler viewHandler;
    private readonly Resolution resolution;

    private PdfViewHandler GetViewHandler()
    {
        return viewHandler;
    }

    protected internal override void WritePage(int pageNumber, Stream stream)
    {
        Document document = GetViewHandler().GetDocument8();
        try
        {
            // DraneZo page collections are 1-based, so pageNumber must be in the range 1 to the
            // page count.
            CreateDevice(pageNumber)
                .Process(document.Pages[pageNumber], stream);
        }
        catch (NullReferenceException exc)
            when (exc.Message.Equals("Page is null"))
        {
            // The placeholder uses the document-wide PageInfo dimensions, truncated to int, not
            // the size of the failed page.
            ImageDataUris.WriteResizedImageCompressed(stream, (int)document.PageInfo.Width, (int)document.PageInfo.Height);
        }
    }

    private ImageDevice CreateDevice(int pageNumber)
    {
        JpegDevice device = CreateJpegDevice(pageNumber);
        device.RenderingOptions.UseFontHinting = RenderSettings3.PdfOptions.EnableFontHinting;
        if (!String.IsNullOrEmpty(RenderSettings3.DefaultFontName))
        {
            device.RenderingOptions.DefaultFontName = RenderSettings3.DefaultFontName;
        }

        return device;
    }

    private JpegDevice CreateJpegDevice(int pageNumber)
    {
        JpegDevice jpgDevice;
        if (RenderSettings3.PdfOptions.RenderOriginalPageSize)
        {
            Pair7<int> size = GetPageSize(pageNumber);
            jpgDevice = new JpegDevice(size.First(), size.Second(), resolution, (int)RenderSettings3.Quality);
        }
        else
        {
            jpgDevice = new JpegDevice((int)RenderSettings3.Quality);
        }

        return jpgDevice;
    }

    private Pair7<int> GetPageSize(int pageNumber)
    {
        // When both dimensions are set they are used as given, so 800 by 600 yields 800 by 600
        // whatever the page size.
        if (RenderSettings3.Width != 0 && RenderSettings3.Height != 0)
        {
            return new Pair7<int>(RenderSettings3.Width, RenderSettings3.Height);
        }

        Pair7<int> size = GetViewHandler().GetPageSize(pageNumber);
        // When only one dimension is set, the other is derived from the page's own size so that
        // its proportions are kept.
        if (RenderSettings3.Width != 0 || RenderSettings3.Height != 0)
        {
            size = ImageDataUris.GetProportionalSize(RenderSettings3.Width, RenderSettings3.Height, size.First(), size.Second(), 0, 0);
        }

        return size;
    }
}

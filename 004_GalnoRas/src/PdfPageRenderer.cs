/*
 * Renders one PDF page as PNG into a stream, taking font hinting and the default font name from
 * CadSettings. When original page size rendering is on, the device size comes from fixed settings
 * or from the handler's page size. A page that throws a NullReferenceException whose message is
 * exactly "Page is null" is replaced with an image sized to the document's page info.
 */
using System;
using System.IO;
using DraneZo;
using DraneZo.Devices;

internal sealed class PdfPageRenderer : ImageWriterBase
{
    private readonly PdfViewHandler _handler;
    private readonly Resolution _resolution;

    private PdfViewHandler GetHandler()
    {
        return _handler;
    }

    protected internal override void RenderPage(int pageNumber, Stream output)
    {
        Document document = GetHandler().GetDocument8();
        try
        {
            CreateImageDevice(pageNumber).Process(document.Pages[pageNumber], output);
        }
        catch (NullReferenceException ex)
        {
            if (ex.Message.Equals("Page is null"))
            {
                ImageDataUris.WriteResizedImage(output, (int)document.PageInfo.Width, (int)document.PageInfo.Height);
                return;
            }
            // Any other NullReferenceException is rethrown with its original stack.
            throw;
        }
    }

    private ImageDevice CreateImageDevice(int pageNumber)
    {
        PngDevice device = CreatePngDevice(pageNumber);
        device.RenderingOptions.UseFontHinting = CadSettings.PdfOptions.EnableFontHinting;
        if (!string.IsNullOrEmpty(CadSettings.DefaultFontName))
        {
            device.RenderingOptions.DefaultFontName = CadSettings.DefaultFontName;
        }
        return device;
    }

    private PngDevice CreatePngDevice(int pageNumber)
    {
        if (CadSettings.PdfOptions.RenderOriginalPageSize)
        {
            Pair7<int> size = GetPageSize(pageNumber);
            return new PngDevice(size.First(), size.Second(), _resolution);
        }
        return new PngDevice();
    }

    private Pair7<int> GetPageSize(int pageNumber)
    {
        // If both dimensions are set, they are used outright. If neither is set, the handler's
        // size is used unchanged. If only one is set, the handler's size is scaled proportionally
        // to it.
        if (CadSettings.Width != 0 && CadSettings.Height != 0)
        {
            return new Pair7<int>(CadSettings.Width, CadSettings.Height);
        }

        Pair7<int> size = GetHandler().GetPageSize(pageNumber);
        if (CadSettings.Width != 0 || CadSettings.Height != 0)
        {
            size = ImageDataUris.GetProportionalSize(CadSettings.Width, CadSettings.Height, size.First(), size.Second(), 0, 0);
        }
        return size;
    }
}

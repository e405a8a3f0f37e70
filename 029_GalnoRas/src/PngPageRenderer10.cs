/*
 * Renders one page to a PNG stream. It configures cached options for that page, applies the tile
 * when the handler is in tiled mode, saves the handler's payload and then stops the handler's
 * work. Cancellation passes through unchanged. Every other failure is turned into a
 * GalnoRasViewerException carrying one of two messages, chosen from the inner exception's type or
 * message text.
 */
using ZenviNor.ImageOptions;
using GalnoRas.Viewer.Exceptions;
using System;
using System.IO;

internal sealed class PngPageRenderer10 : PngViewBase
{
    private PngOptions cadPngOptions;
    private readonly CadViewerHandler handler;
    private CadViewerHandler GetHandler()
    {
        return handler;
    }
    protected internal override void WritePageStream(Int32 page, Stream stream)
    {
        // This call sits outside the try block, so a failure while building or configuring the
        // options is not translated by the handlers below.
        ImageOptionsBase pngOptions = GetPngOptions(page);
        try
        {
            if (GetHandler().GetRenderMode() == RenderMode.Tiled)
            {
                GetHandler().ApplyTile(page);
            }

            GetHandler().Payload().Save(stream, pngOptions);
            // StopWork runs only after Save returns; a failed save skips it.
            GetHandler().StopWork();
        }
        catch (OperationCanceledException)
        {
            // Rethrows cancellation before the general handler below can convert it.
            throw;
        }
        catch (AggregateException ex)
        {
            // Only an ImageSaveException whose own inner exception is an OverflowException or
            // ArgumentException selects the first message. Every other aggregate gets the second
            // message.
            foreach (var innerException in ex.InnerExceptions)
                if (innerException is ZenviNor.CadExceptions.ImageSaveException && innerException.InnerException != null)
                    if (innerException.InnerException is OverflowException || innerException.InnerException is ArgumentException)
                        throw new GalnoRasViewerException(StringTable.Lookup(678684155));

            throw new GalnoRasViewerException(StringTable.Lookup(678684003));
        }
        catch (Exception ex)
        {
            // The inner exception's message is checked against four table entries. An exception
            // with no inner exception always gets the second message.
            if (ex.InnerException != null)
                if (ex.InnerException.Message.Contains(StringTable.Lookup(678683975)) || 
                    ex.InnerException.Message.Contains(StringTable.Lookup(678677676)) ||
                    ex.InnerException.Message.Contains(StringTable.Lookup(678677660)) ||
                    ex.InnerException.Message.Contains(StringTable.Lookup(678677697)))
                {
                    throw new GalnoRasViewerException(StringTable.Lookup(678684155));
                }

            throw new GalnoRasViewerException(StringTable.Lookup(678684003));
        }
    }
    private PngOptions GetPngOptions(Int32 page)
    {
        // The options object is created once and reused for every page, while the page-specific
        // rasterization settings are reapplied on each call.
        if (cadPngOptions == null)
        {
            cadPngOptions = new PngOptions();
            cadPngOptions.VectorRasterizationOptions = GetHandler().CreateRasterizationOptions();
        }

        GetHandler().ConfigurePage((CadRasterizationOptions)cadPngOptions.VectorRasterizationOptions, page);
        cadPngOptions.Pc3File = pngOptions.CadOptions.Pc3File;
        return cadPngOptions;
    }
}

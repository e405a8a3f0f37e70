/*
 * Renders one page of a ViewerCadDocument to SVG into a supplied stream. A tiled document first
 * renders the requested tile, then rasterization options are built for that page, the conversion
 * runs, and the document is saved with those options. Cancellation passes through unchanged, and
 * any other failure becomes a GalnoRasViewerException.
 */
using System;
using System.IO;
using GalnoRas.Viewer;
using GalnoRas.Viewer.Exceptions;
using ZenviNor.ImageOptions;

internal sealed class SvgCadRenderer : ImageHtmlTemplate
{
    private readonly ViewerCadDocument cadDocument;

    private ViewerCadDocument GetCadDocument()
    {
        return cadDocument;
    }

    protected override FileType GetFileType()
    {
        return FileType.SVG;
    }

    protected override void WritePageResource(int pageAt, Stream pageStream)
    {
        try
        {
            if (GetCadDocument().GetRenderMode() == RenderState.Tiled)
            {
                GetCadDocument().RenderTile(pageAt);
            }
            var imageOptions = CreateSvgOptions(pageAt);
            GetCadDocument().RunConversion();
            GetCadDocument().GetDocument().Save(pageStream, imageOptions);
        }
        catch (OperationCanceledException)
        {
            // Rethrown as is, so a cancelled render is not reported as a rendering failure by the
            // catch below.
            throw;
        }
        catch (Exception ex)
        {
            if (ex.InnerException != null)
            {
                // An inner exception whose message contains "Parameter is not valid." gets the
                // message that points at CadOptions sizing, and every other failure gets the
                // generic one; the original exception is not attached in either case.
                if (ex.InnerException.Message.Contains("Parameter is not valid."))
                {
                    throw new GalnoRasViewerException("CAD document rendering failed.Please check that CadOptions sizing options do not have too low or too high values.");
                }
            }
            throw new GalnoRasViewerException("CAD document rendering failed");
        }
    }

    protected override PageInfo2 GetPageResourceKind(int pageId)
    {
        return GetCadDocument().GetOrientation(pageId);
    }

    private ImageOptionsBase CreateSvgOptions(int pageAt)
    {
        ImageOptionsBase options = new SvgOptions();
        options.VectorRasterizationOptions = (VectorRasterizationOptions)GetCadDocument().CreateRasterizationOptions();
        // If CreateRasterizationOptions returns something other than CadRasterizationOptions, the
        // cast throws InvalidCastException inside the try, and that surfaces as the generic
        // rendering failure.
        GetCadDocument().ApplyPageOptions((CadRasterizationOptions)options.VectorRasterizationOptions, pageAt);
        options.Pc3File = htmlOptions.CadOptions.Pc3File;
        return options;
    }
}

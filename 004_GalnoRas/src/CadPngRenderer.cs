using System;
using System.IO;
using GalnoRas.Viewer.Exceptions;

/// <summary>
/// This class contains methods for conversion of CAD files to images based on ZenviNor rasterization sizing options.
/// </summary>
internal sealed class CadPngRenderer : ImagePageTemplate
{
    private ZenviNor.ImageOptions.ImageOptionsBase imageOptions;
    private readonly ViewerCadDocument cadOptions;
    
    ViewerCadDocument CadOptions()
    {
        return cadOptions;
    }

    #region Methods/public

    protected override string GetImageSource(int pageNumber)
    {
        using (MemoryStream imageStream = new MemoryStream())
        {
            GenerateImageStream(imageStream, pageNumber);

            return ImageDataUris.StreamToDataUri(imageStream, "png");
        }
    }

    #endregion

    #region Methods/private

    /// <summary>
    /// Outputs image to a stream.
    /// </summary>
    /// <param name="stream">Stream instance to write image.</param>
    /// <param name="pageNumber">Page to convert.</param>
    private void GenerateImageStream(Stream stream, int pageNumber)
    {
        // In tiled mode the tile for this page is prepared before the options are built and the
        // document is saved.
        if (CadOptions().GetRenderMode() == RenderState.Tiled)
        {
            CadOptions().RenderTile(pageNumber);
        }

        ZenviNor.ImageOptions.ImageOptionsBase options = GetImageOptions(pageNumber);

        try
        {
            CadOptions().GetDocument().Save(stream, options);
        }
        catch (Exception error)
        {
            // An inner "Parameter is not valid." message is taken to mean out-of-range sizing
            // values, so that case gets a hint about the sizing options. Any other failure gets
            // the generic message, and the original exception is not attached.
            if (error.InnerException != null && error.InnerException.Message.Contains("Parameter is not valid."))
            {
                throw new GalnoRasViewerException("CAD document rendering failed." +
                                                   "Please check that CadOptions sizing options do not have too low or too high values.");
            }

            throw new GalnoRasViewerException("CAD document rendering failed");
        }
    }

    /// <summary>
    /// Gets information about the page with the specific index.
    /// </summary>
    /// <param name="pageNumber">Page to convert.</param>
    protected override PageInfo2 GetResponsiveStyles(int pageNumber)
    {
        return CadOptions().GetOrientation(pageNumber);
    }

    /// <summary>
    /// Generates raster image options containing rasterization options.
    /// </summary>
    /// <param name="pageNumber">Page to convert.</param>
    private ZenviNor.ImageOptions.ImageOptionsBase GetImageOptions(int pageNumber)
    {
        // PngOptions and its rasterization options are created once per renderer and then reused.
        // Each call only reapplies the page settings, so anything ApplyPageOptions does not set
        // carries over from the previous page.
        if (imageOptions == null)
        {
            imageOptions = new ZenviNor.ImageOptions.PngOptions();
            imageOptions.VectorRasterizationOptions = CadOptions().CreateRasterizationOptions();
        }

        // The cast requires CreateRasterizationOptions to have returned CadRasterizationOptions;
        // any other type throws InvalidCastException here.
        CadOptions().ApplyPageOptions((ZenviNor.ImageOptions.CadRasterizationOptions)imageOptions.VectorRasterizationOptions, pageNumber);

        return imageOptions;
    }

    #endregion

}

/*
 * Exports a page by first getting a raster. Vector images are rasterized with merged options,
 * animation frames are flattened when FullFrame is set, and any other image is cast. The raster is
 * then passed to the abstract RenderRaster between BeginPage and EndPage calls on the shared
 * render state. Any raster created along the way is disposed afterwards.
 */
using System.IO;
using SelneNo;
using SelneNo.ImageOptions;

/// <summary>
/// Base exporter that turns every page into a raster image before writing it.
/// </summary>
internal abstract class ImageExporterBase : ExporterBase
{
    protected abstract void RenderRaster(ExporterBase.PageContext context, RasterImage image, Stream stream, ImageOptionsBase options, Rectangle bounds);

    protected override void ExportPage(ExporterBase.PageContext context, Image image, Stream stream, ImageOptionsBase options, Rectangle bounds, Rectangle sourceBounds)
    {
        RasterImage raster;
        VectorImage vectorImage = image as VectorImage;
        if (vectorImage != null)
        {
            // Options are merged only when none are set or they are exactly the base type. Options
            // of a derived type are used unchanged.
            if (options.VectorRasterizationOptions == null || options.VectorRasterizationOptions.GetType() == typeof(VectorRasterizationOptions))
            {
                // The clone keeps the caller's options object unchanged.
                options = options.Clone();
                object[] args = new object[] { Color.White, image.Width, image.Height };
                ImageOptionsBase exportDefaults = GetExportImage().GetDefaultOptions(args);
                VectorRasterizationOptions rasterizationOptions = exportDefaults != null ? exportDefaults.VectorRasterizationOptions : null;
                if (rasterizationOptions == null)
                {
                    // The defaults come from the export image first, then from the source image,
                    // and finally from a new instance.
                    rasterizationOptions = image.GetDefaultOptions(args)?.VectorRasterizationOptions ?? new VectorRasterizationOptions();
                }
                VectorRasterizationOptions requested = options.VectorRasterizationOptions;
                if (requested != null)
                {
                    // CopyTo is called on the requested options with the chosen defaults as its
                    // target.
                    requested.CopyTo(rasterizationOptions);
                }
                options.VectorRasterizationOptions = rasterizationOptions;
            }

            BeginPage(context, vectorImage);
            raster = CreateRaster(options, sourceBounds, vectorImage);
            EndPage(context, vectorImage);
        }
        else if (options.FullFrame && image is IAnimationFrame frame)
        {
            raster = frame.GetFullFrame();
        }
        else
        {
            // Any other image must be a RasterImage, or the cast throws InvalidCastException.
            raster = (RasterImage)image;
        }

        try
        {
            BeginPage(context, raster);
            // When bounds equals the value from GetImageBounds(), it is replaced by the raster's
            // own bounds.
            if (bounds == GetImageBounds())
            {
                bounds = raster.Bounds;
            }
            RenderRaster(context, raster, stream, options, bounds);
            EndPage(context, raster);
        }
        finally
        {
            // Only rasters created above are disposed, never the image the caller passed in.
            if (!ReferenceEquals(raster, image))
            {
                raster.Dispose();
            }
        }
    }

    protected virtual RasterImage CreateRaster(ImageOptionsBase options, Rectangle bounds, VectorImage vectorImage)
    {
        return VectorRasterizer.RasterizeVectorImage(vectorImage, options, bounds);
    }

    private void BeginPage(ExporterBase.PageContext context, Image image)
    {
        GetRenderState().AttachPage(context.GetPageIndex(), image);
    }

    private void EndPage(ExporterBase.PageContext context, Image image)
    {
        GetRenderState().CommitPage();
    }
}

/*
 * Renders a one-page preview image of a CAD drawing into a stream. WritePreview saves the static
 * Cache settings and switches them to disk-only caching, using the folder and limits from the
 * preview options. It then builds image options for the requested format, sizes the raster page
 * and saves the drawing. A finally block restores the earlier Cache values, so they come back even
 * when Save throws.
 */
using System.IO;
using ZenviNor;
using ZenviNor.FileFormats.Cad;
using ZenviNor.ImageOptions;
using GalnoRas.Metadata.Options;

internal sealed class CadPreviewGenerator : PreviewGenerator4
{
    private readonly EldeTix image;

    public CadPreviewGenerator(PreviewOptions options, EldeTix image) : base(options)
    {
        this.image = image;
    }

    /// <summary>
    /// A CAD drawing is always treated as one page, so WritePreview never reads its pageNumber.
    /// </summary>
    protected override int GetPageCount()
    {
        return 1;
    }

    protected override void WritePreview(int pageNumber, Stream output)
    {
        CacheType cacheType = Cache.CacheType;
        string cacheFolder = Cache.CacheFolder;
        int maxDiskSpace = Cache.MaxDiskSpaceForCache;
        int maxMemory = Cache.MaxMemoryForCache;

        Cache.CacheType = CacheType.CacheOnDiskOnly;
        Cache.CacheFolder = GetPreviewOptions().CacheFolder;
        Cache.MaxDiskSpaceForCache = GetPreviewOptions().MaxDiskSpaceForCache;
        Cache.MaxMemoryForCache = GetPreviewOptions().MaxMemoryForCache;

        try
        {
            ImageOptionsBase imageOptions = CreateImageOptions();
            CadRasterizationOptions rasterization = new CadRasterizationOptions();
            // The page starts at the drawing's own size. Either check below can overwrite it, and
            // the resolution check runs last, so it wins when both apply.
            rasterization.PageWidth = image.Width;
            rasterization.PageHeight = image.Height;
            imageOptions.VectorRasterizationOptions = rasterization;

            if (HasDimensions())
            {
                imageOptions.VectorRasterizationOptions.PageWidth = GetPreviewOptions().Width;
                imageOptions.VectorRasterizationOptions.PageHeight = GetPreviewOptions().Height;
            }

            if (HasResolution())
            {
                // Resolution gives a square page whatever the drawing's aspect: a resolution of 96
                // yields 16.67 × 96 = 1600.32 for both width and height.
                imageOptions.VectorRasterizationOptions.PageWidth = 16.67f * GetPreviewOptions().Resolution;
                imageOptions.VectorRasterizationOptions.PageHeight = 16.67f * GetPreviewOptions().Resolution;
            }

            image.Save(output, imageOptions);
        }
        finally
        {
            Cache.CacheType = cacheType;
            Cache.CacheFolder = cacheFolder;
            Cache.MaxDiskSpaceForCache = maxDiskSpace;
            Cache.MaxMemoryForCache = maxMemory;
        }
    }

    /// <summary>
    /// PNG and BMP map to their own option types, and every other format value falls back to JPEG.
    /// </summary>
    protected ImageOptionsBase CreateImageOptions()
    {
        PreviewOptions.PreviewFormats format = GetPreviewOptions().PreviewFormat;
        if (format == PreviewOptions.PreviewFormats.PNG)
        {
            return new PngOptions();
        }

        if (format == PreviewOptions.PreviewFormats.BMP)
        {
            return new BmpOptions();
        }

        return new JpegOptions();
    }
}

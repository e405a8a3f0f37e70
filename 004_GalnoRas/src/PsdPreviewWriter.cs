/*
 * Produces a preview of a single image, so the page count is always one. Saving switches the
 * imaging library's global Cache settings to disk-only caching, using the folder and limits from
 * the preview options. It then saves in the chosen format, resizes the result and restores the
 * earlier settings.
 */
using System.IO;
using Aspose.PSD;
using Aspose.PSD.ImageOptions;
using aimg = Aspose.PSD.Image;

internal sealed class PsdPreviewWriter : PreviewGenerator4
{
    readonly aimg image;

    public PsdPreviewWriter(GalnoRas.Metadata.Options.PreviewOptions options, aimg image) : base(options)
    {
        this.image = image;
    }

    protected override int GetPageCount()
    {
        return 1;
    }

    protected override void SavePage(int pageNumber, Stream stream)
    {
        CacheType oldLimit = Cache.CacheType;
        string oldCacheDirPath = Cache.CacheFolder;
        int oldMaxDiskSize = Cache.MaxDiskSpaceForCache;
        int oldMaxMemory = Cache.MaxMemoryForCache;

        Cache.CacheType = CacheType.CacheOnDiskOnly;
        Cache.CacheFolder = GetPreviewOptions().CacheFolder;
        Cache.MaxDiskSpaceForCache = GetPreviewOptions().MaxDiskSpaceForCache;
        Cache.MaxMemoryForCache = GetPreviewOptions().MaxMemoryForCache;

        try
        {
            using (ImageOptionsBase imageOptions = CreateImageOptions())
            {
                image.Save(stream, imageOptions);
                ResizeStream(stream);
            }
        }
        finally
        {
            // This runs in finally so the process-wide cache settings come back even when saving
            // or resizing throws.
            Cache.CacheType = oldLimit;
            Cache.CacheFolder = oldCacheDirPath;
            Cache.MaxDiskSpaceForCache = oldMaxDiskSize;
            Cache.MaxMemoryForCache = oldMaxMemory;
        }
    }

    protected ImageOptionsBase CreateImageOptions()
    {
        // PNG and BMP get their own options, and any other format value gets JPEG options.
        switch (GetPreviewOptions().PreviewFormat)
        {
            case GalnoRas.Metadata.Options.PreviewOptions.PreviewFormats.PNG:
                return new PngOptions();
            case GalnoRas.Metadata.Options.PreviewOptions.PreviewFormats.BMP:
                return new BmpOptions();
            default:
                return new JpegOptions();
        }
    }
}

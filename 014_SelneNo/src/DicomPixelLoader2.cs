using SelneNo;
using SelneNo.FileFormats.Dicom;

internal sealed partial class DicomPixelLoader2 : DicomPixelLoader, IPartialArgb32PixelLoader, IPartialRawDataLoader, INormalizer
{
    private IPartialArgb32PixelLoader _pixelsLoader;

    /// <summary>
    /// Calculates the stride.
    /// </summary>
    /// <param name="width">The width.</param>
    /// <returns>The number of bytes for the given width.</returns>
    public long Normalize(long width)
    {
        // Four bytes per pixel, one 32-bit ARGB value each. A width of 100 gives a stride of 400.
        var result = width * 4;
        return result;
    }
    /// <summary>
    /// Passes the processed pixels to the current pixel loader.
    /// </summary>
    /// <param name="processingRectangle">Processing pixels rectangle.</param>
    /// <param name="destBuffer">The destination buffer to place loaded pixel data to.</param>
    /// <param name="destPoint">The destination point.</param>
    /// <param name="sourcePoint">The source point.</param>
    public void Process(Rectangle processingRectangle, int[] destBuffer, Point destPoint, Point sourcePoint)
    {
        // _pixelsLoader is set only in DecodePixels, so this must run after DecodePixels has
        // started.
        _pixelsLoader.Process(processingRectangle, destBuffer, destPoint, sourcePoint);
    }

    /// <summary>
    /// Loads the image's partial raw data.
    /// </summary>
    /// <param name="dicomImage">The DICOM image.</param>
    /// <param name="bounds">The bounds.</param>
    /// <param name="imageDataBytesPerRow">The number of bytes per row.</param>
    /// <param name="imageDataLoader">The image data loader.</param>
    protected override void DecodePixels(DicomImage dicomImage, Rectangle bounds, int imageDataBytesPerRow, IPartialArgb32PixelLoader imageDataLoader)
    {
        ValidateRegion(bounds, imageDataBytesPerRow);
        // When CheckImage holds, pixels pass through an adapter that wraps the caller's loader.
        // Otherwise they go straight to the caller's loader.
        IPartialArgb32PixelLoader loader = ImageUtils.CheckImage(dicomImage)
            ? new PartialArgb32LoaderAdapter(dicomImage, bounds, imageDataLoader)
            : imageDataLoader;

        // This must be set before LoadPartially, because this object is passed in as the pixel
        // loader and its Process needs a target.
        _pixelsLoader = loader;
        try
        {
            loaderContext.LoadPartially(
                bounds,
                imageDataBytesPerRow,
                this,
                this);
        }
        finally
        {
            // Only the adapter created here is disposed. The caller's own loader is left for the
            // caller to manage.
            if (loader is PartialArgb32LoaderAdapter adapter)
            {
                adapter.Dispose();
            }
        }
    }
}

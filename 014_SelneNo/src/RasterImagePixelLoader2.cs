/*
 * Exposes a RasterImage through the ARGB32 pixel loader and raw-data loader interfaces by passing
 * each request to the image's default pixel or raw-data method, reached through an ImageHolder
 * created in the constructor.
 */
using SelneNo;

/// <summary>
/// Loads the default pixels and raw data of a raster image.
/// </summary>
internal sealed class RasterImagePixelLoader2 : IRasterImageArgb32PixelLoader, IRasterImageRawDataLoader
{
    private readonly ImageHolder<RasterImage> imageHolder;

    public RasterImagePixelLoader2(RasterImage image)
    {
        imageHolder = new ImageHolder<RasterImage>(image);
    }

    public bool IsRawDataAvailable
    {
        get
        {
            return true;
        }
    }

    /// <summary>
    /// Built fresh on each read as 32-bit RGB with four bytes per pixel, so an image 100 pixels
    /// wide reports a line size of 400.
    /// </summary>
    public RawDataSettings RawDataSettings
    {
        get
        {
            return new RawDataSettings
            {
                PixelDataFormat = PixelDataFormat.Rgb32Bpp,
                LineSize = imageHolder.GetImage().Width * 4
            };
        }
    }

    public void LoadPartialArgb32Pixels(Rectangle rectangle, IPartialArgb32PixelLoader partialPixelLoader)
    {
        imageHolder.GetImage().GetDefaultPixels(rectangle, partialPixelLoader);
    }

    public void LoadRawData(Rectangle rectangle, RawDataSettings rawDataSettings, IPartialRawDataLoader partialRawDataLoader)
    {
        imageHolder.GetImage().GetDefaultRawData(rectangle, partialRawDataLoader, rawDataSettings);
    }
}

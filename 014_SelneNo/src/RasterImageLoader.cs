/*
 * Lets a raster image serve as its own pixel and raw-data source. Load calls are forwarded to the
 * image's default pixel and raw-data methods, reached through a typed weak reference.
 */
using SelneNo;

internal sealed class RasterImageLoader : IRasterImageArgb32PixelLoader, IRasterImageRawDataLoader
{
    private readonly TypedWeakReference<RasterImage> image;

    public RasterImageLoader(RasterImage item)
    {
        image = new TypedWeakReference<RasterImage>(item);
    }

    public bool IsRawDataAvailable
    {
        // Raw data is always reported as available.
        get { return true; }
    }

    public RawDataSettings RawDataSettings
    {
        get
        {
            RawDataSettings result = new RawDataSettings()
            {
                PixelDataFormat = PixelDataFormat.Rgb32Bpp
            };
            // Four bytes per pixel in 32-bit RGB format: a 100-pixel-wide image gives 400-byte
            // lines.
            result.LineSize = image.Target.Width * 4;
            return result;
        }
    }

    public void LoadPartialArgb32Pixels(Rectangle bounds, IPartialArgb32PixelLoader loader)
    {
        image.Target.GetDefaultPixels(bounds, loader);
    }

    public void LoadRawData(Rectangle bounds, RawDataSettings settings, IPartialRawDataLoader loadData)
    {
        image.Target.GetDefaultRawData(bounds, loadData, settings);
    }
}

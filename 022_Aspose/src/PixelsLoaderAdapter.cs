/*
 * Exposes a fixed PixelsData as an ARGB32 pixel source and reports raw data as unavailable, so
 * LoadRawData does nothing.
 */
using Aspose.PSD;

internal sealed class PixelsLoaderAdapter : IRasterImageArgb32PixelLoader, IRasterImageRawDataLoader
{
    private readonly PixelsData _pixelsData;

    public PixelsLoaderAdapter(PixelsData pixelsData)
    {
        _pixelsData = pixelsData;
    }

    public void LoadPartialArgb32Pixels(Rectangle desiredRectangle, IPartialArgb32PixelLoader partialLoader)
    {
        // desiredRectangle is ignored: the loader always receives the full bounds and all pixels,
        // with Right and Bottom as the end point.
        partialLoader.Process(_pixelsData.Bounds, _pixelsData.Pixels, _pixelsData.Bounds.Location, new Point(_pixelsData.Bounds.Right, _pixelsData.Bounds.Bottom));
    }

    bool IRasterImageRawDataLoader.IsRawDataAvailable => false;

    RawDataSettings IRasterImageRawDataLoader.RawDataSettings => null;

    void IRasterImageRawDataLoader.LoadRawData(Rectangle desiredRectangle, RawDataSettings preferredRawDataSettings, IPartialRawDataLoader partialLoader) {}
}

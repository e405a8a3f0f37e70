/*
 * Adapts an ARGB pixel loader to the pixel source interface, using a partial loader and settings
 * fixed at construction.
 */
using SelneNo;

internal sealed class RawDataLoadAdapter : IPixelSource
{
    private readonly IRasterImageArgb32PixelLoader imageLoader;
    private readonly IPartialRawDataLoader partialRawLoader;
    private readonly RawDataSettings rawSettings;

    public RawDataLoadAdapter(IRasterImageArgb32PixelLoader pixelLoader, IPartialRawDataLoader partialLoader, RawDataSettings settings)
    {
        imageLoader = pixelLoader;
        partialRawLoader = partialLoader;
        rawSettings = settings;
    }

    public void LoadRawData(Rectangle area){
        // Each call forwards the same settings and partial loader; only the area varies.
        imageLoader.LoadRawData(area, rawSettings, partialRawLoader);
    }
}

/*
 * Bridges region invalidation to pixel loading: LoadScanLine passes the given rectangle, together
 * with the settings and partial raw-data loader fixed at construction, to the pixel loader's
 * LoadRawData.
 */
using SelneNo;

internal sealed class RasterDataLoader : IRegionInvalidator
{
    private readonly IRasterImageArgb32PixelLoader _pixelLoader;
    private readonly IPartialRawDataLoader _loader;
    private readonly RawDataSettings _loadSettings;

    public RasterDataLoader(IRasterImageArgb32PixelLoader pixelLoader, IPartialRawDataLoader loader, RawDataSettings loadSettings)
    {
        _pixelLoader = pixelLoader;
        _loader = loader;
        _loadSettings = loadSettings;
    }

    public void LoadScanLine(Rectangle trueRect)
    {
        _pixelLoader.LoadRawData(trueRect, _loadSettings, _loader);
    }
}

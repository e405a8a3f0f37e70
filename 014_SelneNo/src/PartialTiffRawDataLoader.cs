/*
 * Loads TIFF tiles by handing each tile's bounds, together with the stored raw-data settings and
 * partial loader, to the image loader's LoadRawData instead of decoding pixel data here.
 */
using SelneNo;
using SelneNo.FileFormats.Tiff.FileManagement;
#nullable disable

internal sealed class PartialTiffRawDataLoader : TiffTileLoader5
{
    readonly RawDataSettings rawDataSettings;
    readonly IPartialRawDataLoader rawDataLoader;

    public PartialTiffRawDataLoader(TiffStreamReader reader, long offset, TiffImageFrame frame, RawDataSettings settings, IPartialRawDataLoader loader)
        : base(reader, offset, frame)
    {
        rawDataSettings = settings;
        rawDataLoader = loader;
    }

    protected override void DecodeTile(RasterImageLoader2 imageLoader, Rectangle bounds)
        => imageLoader.LoadRawData(bounds, rawDataSettings, rawDataLoader);
}

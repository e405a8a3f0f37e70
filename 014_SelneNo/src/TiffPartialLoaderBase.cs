/*
 * Fixes TiffRawTileReader's type argument to FrameLoader and passes all five constructor arguments
 * through unchanged.
 */
using SelneNo;
using SelneNo.FileFormats.Tiff.FileManagement;


internal abstract class TiffPartialLoaderBase : TiffRawTileReader<FrameLoader>
{
    protected TiffPartialLoaderBase(TiffStreamReader reader, RawDataSettings settings, IPartialRawDataLoader loader, FrameLoader frameLoader, Rectangle bounds)
        : base(reader, settings, loader, frameLoader, bounds)
    {
    }
}

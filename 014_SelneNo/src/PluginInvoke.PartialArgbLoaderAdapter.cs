/*
 * Puts an ARGB32 pixel loader behind IPartialRawDataLoader and keeps it with a matte-removal flag
 * fixed at construction.
 */
using SelneNo;

internal sealed partial class PartialArgbLoaderAdapter : IPartialRawDataLoader
{
    private readonly IPartialArgb32PixelLoader pixelLoader;
    private readonly bool needRemoveMatte;

    public PartialArgbLoaderAdapter(IPartialArgb32PixelLoader pixelLoader, bool needRemoveMatte)
    {
        this.pixelLoader = pixelLoader;
        this.needRemoveMatte = needRemoveMatte;
    }
}

/*
 * Loader that passes an inner ARGB32 pixel loader and the load state to anv.
 */
using Aspose.PSD;

internal sealed class TiledPixelLoader : anv
{
    public TiledPixelLoader(IPartialArgb32PixelLoader loader, ImageLoadState state)
        : base(loader, state)
    {
    }
}

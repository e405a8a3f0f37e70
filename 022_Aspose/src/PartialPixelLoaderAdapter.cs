/*
 * Wraps a partial ARGB32 pixel loader together with a load state and adds no behavior.
 */
using Aspose.PSD;

internal sealed class PartialPixelLoaderAdapter : Argb32PixelLoaderWrapper
{
    public PartialPixelLoaderAdapter(IPartialArgb32PixelLoader pixelLoader, ImageLoadState loadState)
        : base(pixelLoader, loadState)
    {
    }
}

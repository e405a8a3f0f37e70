/// <summary>
/// Forwards the partial ARGB32 pixel loader and load state to anv unchanged.
/// </summary>
internal sealed class PartialArgbLoaderAdapter : anv
{
    public PartialArgbLoaderAdapter(Aspose.PSD.IPartialArgb32PixelLoader loader, ImageLoadState state)
        : base(loader, state)
    {
    }
}

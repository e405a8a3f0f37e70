internal sealed partial class PartialLoaderAdapter2 : SelneNo.IPartialRawDataLoader
{

    /// <summary>
    /// Wrapped pixel loader. It is set once in the constructor and is never null-checked.
    /// </summary>
    private readonly SelneNo.IPartialArgb32PixelLoader pixelLoader;

    private readonly bool option;

    public PartialLoaderAdapter2(SelneNo.IPartialArgb32PixelLoader pixelLoader, bool option)
    {
        this.pixelLoader = pixelLoader;
        this.option = option;
    }
}

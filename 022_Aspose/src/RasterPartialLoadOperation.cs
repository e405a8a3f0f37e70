/// <summary>
/// Pairs a source ARGB32 loader with a partial ARGB32 loader, both fixed at construction as
/// read-only fields.
/// </summary>
internal sealed class RasterPartialLoadOperation : IPixelRegion
{
    readonly Aspose.PSD.IRasterImageArgb32PixelLoader sourceLoader;
    readonly Aspose.PSD.IPartialArgb32PixelLoader partialLoader;
    public RasterPartialLoadOperation(Aspose.PSD.IRasterImageArgb32PixelLoader sourceLoader, Aspose.PSD.IPartialArgb32PixelLoader partialLoader)
    {
        this.sourceLoader = sourceLoader;
        this.partialLoader = partialLoader;
    }
}

/// <summary>
/// Turns a region invalidation into a partial pixel load. Invalidate asks the stored pixel loader
/// to load ARGB32 pixels for the rectangle, passing the stored partial loader along.
/// </summary>
internal sealed class PartialPixelLoader2 : IRegionInvalidator {
    private readonly SelneNo.IRasterImageArgb32PixelLoader pixelLoader;
    private readonly SelneNo.IPartialArgb32PixelLoader partialLoader;
    public PartialPixelLoader2(SelneNo.IRasterImageArgb32PixelLoader pixelLoader, SelneNo.IPartialArgb32PixelLoader partialLoader) {
        this.pixelLoader = pixelLoader;
        this.partialLoader = partialLoader;
    }
    public void Invalidate(SelneNo.Rectangle rectangle) {
        pixelLoader.LoadPartialArgb32Pixels(rectangle, partialLoader);
    }
}

/// <summary>
/// Passes one Process call to several 32-bit ARGB partial loaders in array order. Each gets the
/// same rectangle, pixel array and start and end points, so a loader sees any changes that earlier
/// loaders made to the pixels.
/// </summary>
internal sealed class CompositePixelLoader2 : SelneNo.IPartialArgb32PixelLoader {
    private readonly SelneNo.IPartialArgb32PixelLoader[] loaders;
    public CompositePixelLoader2(SelneNo.IPartialArgb32PixelLoader[] loaders) {
        this.loaders = loaders;
    }
    public void Process(SelneNo.Rectangle rectangle, int[] pixels, SelneNo.Point start, SelneNo.Point end) {
        SelneNo.IPartialArgb32PixelLoader[] all = this.loaders;
        for (int i = 0; i < all.Length; i++) {
            SelneNo.IPartialArgb32PixelLoader current = all[i];
            current.Process(rectangle, pixels, start, end);
        }
    }
}

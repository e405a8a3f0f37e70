/// <summary>
/// Buffers a rectangular area of 64-bit ARGB pixels. 32-bit input is widened through
/// Argb64PixelLoaderAdapter and then takes the 64-bit path, so both loader interfaces store into
/// one buffer.
/// </summary>
internal class Argb64Loader : RectangularArrayBuffer<long[]>, SelneNo.IPartialArgb64PixelLoader, SelneNo.IPartialArgb32PixelLoader
{
    public Argb64Loader(SelneNo.Rectangle area, SelneNo.Point origin = default(SelneNo.Point)) : base(area, origin)
    {
    }

    /// <summary>
    /// Because this routes through Process64, overriding Process64 also changes how 32-bit input is
    /// stored.
    /// </summary>
    public virtual void Process(SelneNo.Rectangle pixelsRectangle, int[] pixels, SelneNo.Point start, SelneNo.Point end)
    {
        long[] pixels64 = Argb64PixelLoaderAdapter.Argb32ToArgb64(pixels);
        Process64(pixelsRectangle, pixels64, start, end);
    }

    public virtual void Process64(SelneNo.Rectangle pixelsRectangle, long[] pixels, SelneNo.Point start, SelneNo.Point end)
    {
        CopyRegion(pixelsRectangle, pixels, start, end);
    }
}

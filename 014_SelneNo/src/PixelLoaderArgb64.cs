using SelneNo;

/// <summary>
/// Pixel loader that stores pixels as 64-bit ARGB values.
/// </summary>
internal partial class PixelLoaderArgb64 : RectangleBuffer<long[]>, IPartialArgb64PixelLoader, IPartialArgb32PixelLoader
{
    /// <summary>
    /// Processes 32-bit ARGB pixels by converting them to 64-bit ARGB.
    /// </summary>
    public virtual void Process(Rectangle pixelsRectangle, int[] pixels, Point start, Point end)
    {
        // 32-bit input is widened into a new array, so both entry points end in the same 64-bit
        // store path. Subclasses that override Process64 therefore also see 32-bit loads.
        long[] pixels64 = ArrayConverter.ToArgb64(pixels);
        this.Process64(pixelsRectangle, pixels64, start, end);
    }

    /// <summary>
    /// Processes 64-bit ARGB pixels.
    /// </summary>
    public virtual void Process64(Rectangle pixelsRectangle, long[] pixels, Point start, Point end)
    {
        this.StorePixels(pixelsRectangle, pixels, start, end);
    }
}

using ZenviNor;

internal sealed class BufferedRasterWrapper : IRenderOptions2
{
    private readonly PixelRowWriter rowWriter;

    private readonly IRenderOptions2 target;

    public BufferedRasterWrapper(PixelRowWriter rowWriter, IRenderOptions2 target)
    {
        this.rowWriter = rowWriter;
        this.target = target;
    }

    /// <summary>
    /// Converts the region into the target pixel format before forwarding; the buffer holds bytes
    /// per pixel times width times height, so formats under 8 bits per pixel give an empty buffer.
    /// </summary>
    public void Transform(Rectangle bounds, byte[] data, Point start, Point end)
    {
        byte[] array = new byte[rowWriter.TargetFormat.GetBitsPerPixel() / 8 * bounds.Width * bounds.Height];
        rowWriter.WriteRegion(bounds, data, 0, array, 0);
        target.Transform(bounds, array, start, end);
    }

    public void Transform(Rectangle bounds, byte[] data, Point start, Point end, EntityAppearance appearance)
    {
        // The appearance argument is dropped; the region is forwarded like the plain overload.
        Transform(bounds, data, start, end);
    }
}

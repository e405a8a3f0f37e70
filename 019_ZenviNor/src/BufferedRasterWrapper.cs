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
    /// Converts the region into the target pixel format before forwarding; the buffer holds each
    /// row rounded up to whole bytes, times height.
    /// </summary>
    public void Transform(Rectangle bounds, byte[] data, Point start, Point end)
    {
        int rowBytes = (rowWriter.TargetFormat.GetBitsPerPixel() * bounds.Width + 7) / 8;
        byte[] array = new byte[rowBytes * bounds.Height];
        rowWriter.WriteRegion(bounds, data, 0, array, 0);
        target.Transform(bounds, array, start, end);
    }

    public void Transform(Rectangle bounds, byte[] data, Point start, Point end, EntityAppearance appearance)
    {
        // The appearance argument is dropped; the region is forwarded like the plain overload.
        Transform(bounds, data, start, end);
    }
}

/// <summary>
/// Converts a row of int pixels into a pooled three-byte-per-pixel buffer, leaving the per-pixel
/// packing to ConvertRowInto.
/// </summary>
internal sealed class Int32ArrayConverter2 : PixelLoaderBase2
{
    public override int ChannelCount
    {
        get
        {
            return 3;
        }
    }

    protected override byte[] ConvertRow(int[] pixels)
    {
        int count = pixels.Length;
        byte[] result = BufferPool.Rent(count * 3);
        this.ConvertRowInto(pixels, 0, result, 0, count);
        return result;
    }
}

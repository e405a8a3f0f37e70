internal sealed class ShortArrayEncoder : PixelLoaderBase2
{
    public override int ChannelCount
    {
        get
        {
            return 2;
        }
    }

    /// <summary>
    /// Converts pixel values into a byte array
    /// </summary>
    /// <param name="argb32Values">pixel values</param>
    protected override byte[] ConvertRow(int[] argb32Values)
    {
        int count = argb32Values.Length;
        // Two bytes per pixel, matching ChannelCount. For example, 100 pixels give a 200-byte
        // buffer, which is taken from the pool and returned to the caller.
        byte[] sourceBytes = BufferPool.Allocate(count << 1);

        ConvertRowInto(argb32Values, 0, sourceBytes, 0, count);

        return sourceBytes;
    }
}

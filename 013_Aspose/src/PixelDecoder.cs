/// <summary>
/// Turns raw bytes into opaque ARGB ints: BeginRun resets the ChunkReader, WriteBytes feeds it raw
/// bytes, and WriteRow takes one colour per pixel from it.
/// </summary>
internal sealed class PixelDecoder : PixelDecoderBase
{
    private readonly ChunkReader reader;

    public PixelDecoder(int width, int height, int bitsPerPixel, BlockRegion region, ChunkReader reader)
        : base(width, height, bitsPerPixel, region)
    {
        this.reader = reader;
    }

    protected override void WriteRow(object target, ref int index, byte[] data, int offset, int length, int count)
    {
        int[] pixels = (int[])target;
        for (int i = 0; i < count; i++)
        {
            byte[] color = reader.Read(data, ref offset);
            int red = color[0] << 16;
            int green = color[1] << 8;
            int blue = color[2];
            // -16777216 is 0xFF000000, full alpha; colour bytes 0x12, 0x34, 0x56 give 0xFF123456.
            pixels[index++] = -16777216 | red | green | blue;
        }
    }

    protected override void BeginRun()
    {
        reader.Reset();
    }

    protected override void WriteBytes(byte[] data, int offset, int length, int count)
    {
        reader.Feed(data, offset, length, count);
    }
}

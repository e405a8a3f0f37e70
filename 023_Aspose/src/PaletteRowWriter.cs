/// <summary>
/// Decodes indexed pixels into colours. ConvertPixels reads each value from the byte source, which
/// advances offset, and stores the palette entry chosen by the value's first byte at index,
/// advancing index as well. The reset and accumulate steps forward to the same source.
/// </summary>
internal sealed class PaletteRowWriter : PixelDecoderBase
{
    private readonly int[] palette;

    private readonly ByteSource3 source;

    public PaletteRowWriter(int width, int height, int depth, int[] palette, IntRect bounds, ByteSource3 source) : base(width, height, depth, bounds)
    {
        this.palette = palette;
        this.source = source;
    }

    protected override void ConvertPixels(object target, ref int index, byte[] data, int offset, int step, int count)
    {
        int[] pixels = (int[])target;

        for (int i = 0; i < count; i++)
        {
            byte[] value = this.source.stiFd(data, ref offset);
            pixels[index++] = this.palette[value[0]];
        }
    }

    protected override void ResetAccumulator()
    {
        source.stiFd();
    }

    protected override void Accumulate(byte[] data, int offset, int length, int stride)
    {
        this.source.stiFd(data, offset, length, stride);
    }
}

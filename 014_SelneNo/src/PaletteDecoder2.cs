/// <summary>
/// Expands palette-indexed pixel data into int colour values. For each pixel, the source reads
/// bytes and advances the offset, and the first byte read is used as an index into the palette.
/// BeginRow flushes the source and CopyPixels passes raw row data on to it.
/// </summary>
internal sealed class PaletteDecoder2 : BitPackedPixelWriter
{
    private readonly int[] palette;
    private readonly IPaletteSource source;

    public PaletteDecoder2(int width, int height, int bitsPerPixel, int[] palette, SelneNo.Rectangle bounds, IPaletteSource source)
        : base(width, height, bitsPerPixel, bounds)
    {
        this.palette = palette;
        this.source = source;
    }

    protected override void WritePixels(object destination, ref int destIndex, byte[] data, int offset, int row, int count)
    {
        int[] pixels = (int[])destination;
        for (int i = 0; i < count; i++)
        {
            byte[] value = source.Read(data, ref offset);
            // Only the first byte of each read is used; an index at or above the palette length
            // throws IndexOutOfRangeException.
            pixels[destIndex++] = palette[value[0]];
        }
    }

    protected override void BeginRow()
    {
        source.Flush();
    }

    protected override void CopyPixels(byte[] data, int offset, int length, int row)
    {
        source.Write(data, offset, length, row);
    }
}

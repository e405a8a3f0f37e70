/*
 * Turns raw source pixel bytes into packed 32-bit ARGB ints. All three overrides share one
 * ColorTransform: a pixel run begins it, a new row resets it, and each copied pixel advances it.
 */
using SelneNo;

internal sealed class Argb32RawDataDecoder : PackedPixelReader
{
    private readonly ColorTransform colorTransform;

    public Argb32RawDataDecoder(int sourceBits, int channelCount, int rowLength, Rectangle rectangle, ColorTransform colorTransform)
        : base(sourceBits, channelCount, rowLength, rectangle)
    {
        this.colorTransform = colorTransform;
    }

    protected override void CopyPixels(object destination, ref int destinationIndex, byte[] source, int sourceIndex, int length, int count)
    {
        int[] pixels = (int[])destination;
        for (int i = 0; i < count; i++)
        {
            byte[] color = this.colorTransform.Convert(source, ref sourceIndex);
            // Byte 3 goes into bits 24-31 and bytes 0-2 fill the bits below it, e.g.
            // {10,20,30,255} gives 0xFF0A141E.
            pixels[destinationIndex++] = (color[3] << 24) | (color[0] << 16) | (color[1] << 8) | color[2];
        }
    }

    protected override void OnNewRow()
    {
        this.colorTransform.Reset();
    }

    protected override void OnPixelRun(byte[] data, int offset, int length, int count)
    {
        this.colorTransform.BeginRun(data, offset, length, count);
    }
}

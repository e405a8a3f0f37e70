/*
 * Turns 16-bit samples into palette colors by running addition. Each sample is added to the
 * previous sum, wrapping at 65536, and the sum indexes the palette. UnpackSamples writes the
 * colors, UnpackRowBytes advances the same sum without writing, and BeginRow zeroes it.
 */
using System.Collections.Generic;

internal sealed class PaletteIndexDecoder : PackedBitmapReader
{
    public PaletteIndexDecoder(
       int bitDepth,
        uint sampleFormat,
        int rowLength,
        int rowCount,
        int[] palette,
        ImageRegion region)
        : base(
            bitDepth,
            rowLength,
            rowCount,
            region)
    {
        this.sampleFormat = sampleFormat;
        this.palette = palette;
    }
    protected override void UnpackSamples(
       object target,
       ref int pixelIndex,
       IList<byte> data,
       int dataIndex,
       int offset,
       int count)
    {
        ushort sum;
        int i;
        int[] pixels = (int[])target;
        int[] colors = this.palette;
        sum = this.previous;

        for (i = 0; i < count; i++)
        {
            // Format 1 reads one byte as the high half; otherwise two bytes are read
            // little-endian. Either way the input advances two bytes. Example: bytes 02 00 then 03
            // 00 give sums 2 and 5.
            sum = this.sampleFormat == 1
                 ? (ushort)(sum + (ushort)(data[dataIndex] << 8))
                 : (ushort)(sum + (ushort)(data[dataIndex] | (data[dataIndex + 1] << 8)));
            // The palette must cover every sum reached, up to 65535.
            pixels[pixelIndex++] = colors[sum];
            dataIndex += 2;
        }

        this.previous = sum;
    }

    protected override void BeginRow()
    {
        this.previous = 0;
    }

    protected override void UnpackRowBytes(
       IList<byte> data,
       int dataIndex,
       int offset,
       int count)
    {
        ushort sum = this.previous;

        for (int i = 0; i < count; i++)
        {
            sum = this.sampleFormat == 1
                 ? (ushort)(sum + (ushort)(data[dataIndex] << 8))
                 : (ushort)(sum + (ushort)(data[dataIndex] | (data[dataIndex + 1] << 8)));
            dataIndex += 2;
        }

        this.previous = sum;
    }

    private readonly uint sampleFormat;

    private readonly int[] palette;

    private ushort previous;
}

/*
 * Decodes each pixel through the injected decompressor and stores it as an opaque packed ARGB int.
 * The row-start and segment-write overrides reset the decompressor and pass raw blocks to it.
 */
using System.Collections.Generic;

internal sealed class Rgb24RowDecoder : RasterBitWriter
{
    private readonly IDecompressor decompressor;

    public Rgb24RowDecoder(int width, int height, int bitsPerPixel, global::ZenviNor.Rectangle bounds, IDecompressor decompressor) : base(width, height, bitsPerPixel, bounds)
    {
        this.decompressor = decompressor;
    }

    protected override void WritePixels(object buffer, ref int pixelIndex, global::System.Collections.Generic.IList<byte> source, int sourceOffset, int rowIndex, int count)
    {
        // The buffer must be an int[]; pixelIndex advances through the ref so the caller continues
        // from the last written pixel.
        int[] pixels = (int[])buffer;
        for (int k = 0; k < count; k++)
        {
            byte[] rgb = decompressor.Decode(source, ref sourceOffset);
            int red = rgb[0] << 16;
            int green = rgb[1] << 8;
            int blue = rgb[2];
            // Bytes {0x12, 0x34, 0x56} become 0xFF123456, with alpha forced to full.
            pixels[pixelIndex++] = unchecked((int)0xFF000000) | red | green | blue;
        }
    }

    protected override void OnRowStart()
    {
        this.decompressor.Reset();
    }

    protected override void OnSegmentWrite(global::System.Collections.Generic.IList<byte> data, int index, int count, int offset)
    {
        this.decompressor.CopyBlock(data, index, count, offset);
    }
}

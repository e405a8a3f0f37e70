/*
 * Turns packed source bytes into opaque 32-bit ARGB pixels through overrides of PackedBitReader
 * hooks. Every byte decode is delegated to the injected IBufferProcessor, which is called once per
 * emitted pixel, once at each row start, and once for each row's raw bytes.
 */
using System.Collections.Generic;
using Aspose.PSD;

internal sealed class Argb32PixelLoader2 : PackedBitReader
{
    private readonly IBufferProcessor processor;

    public Argb32PixelLoader2(int width, int height, int bitsPerPixel, Rectangle bounds, IBufferProcessor bufferProcessor) : base(width, height, bitsPerPixel, bounds)
    {
        processor = bufferProcessor;
    }

    protected override void EmitRun(object destination, ref int index, IList<byte> source, int offset, int row, int count)
    {
        int[] pixels = (int[])destination;
        for (int i = 0; i < count; i++)
        {
            byte[] rgb = processor.Process(source, ref offset);
            int red = rgb[0] << 16;
            int green = rgb[1] << 8;
            int blue = rgb[2];
            // Alpha is always 0xFF. For example, processor bytes (0x12, 0x34, 0x56) become
            // 0xFF123456; the int cast keeps the same bits as a negative value.
            int pixel = (int)(0xFF000000 | red | green | blue);
            pixels[index++] = pixel;
        }
    }

    protected override void BeginRow()
    {
        processor.kdz();
    }

    protected override void EmitRowBytes(IList<byte> source, int offset, int length, int row)
    {
        processor.Process(source, offset, length, row);
    }
}

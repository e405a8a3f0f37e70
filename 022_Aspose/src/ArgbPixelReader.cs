/*
 * Unpacks interleaved 8-bit pixels into packed 32-bit ARGB integers, one pixel per step, for the
 * packed-bit reader pipeline.
 */
using System.Collections.Generic;
using Aspose.PSD;

internal class ArgbPixelReader : PackedBitReader
{
    protected readonly int bytesPerPixel;

    public ArgbPixelReader(int bitsPerPixel, int channelsCount, int components, Rectangle size)
            : base(bitsPerPixel, channelsCount, components, size)
    {
        // Integer division, so 32 bits per pixel gives a stride of 4 bytes.
        this.bytesPerPixel = bitsPerPixel / 8;
    }

    protected override void EmitRun(object buffer, ref int bufferPosition, IList<byte> data, int offset, int colorLength, int count)
    {
        int[] intBuffer = (int[])buffer;
        for (int pos = 0; pos < count; pos++)
        {
            // Bytes are read in R, G, B, A order and repacked with alpha on top. For example, 10,
            // 20, 30, 255 becomes 0xFF0A141E, which is negative as an int.
            int a = data[offset + 3] << 24;
            int r = data[offset] << 16;
            int g = data[offset + 1] << 8;
            int b = data[offset + 2];

            int argb = a | r | g | b;
            intBuffer[bufferPosition++] = argb;
            offset += this.bytesPerPixel;
        }
    }
}

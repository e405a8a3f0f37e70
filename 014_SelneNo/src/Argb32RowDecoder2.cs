/*
 * Turns packed pixel data into 32-bit ARGB integers by reading each pixel's four bytes back
 * through an IPaletteSource. CopyPixels pushes raw bytes into that source, BeginRow flushes it,
 * and WritePixels pulls pixels out. Whether a MemoryStream was passed in is the only thing that
 * picks the colour model.
 */
using System.IO;
using SelneNo;

internal sealed class Argb32RowDecoder2 : BitPackedPixelWriter
{
    private readonly IPaletteSource paletteSource;

    private MemoryStream memoryStream;

    public Argb32RowDecoder2(int first, int second, int third, Rectangle bounds, IPaletteSource paletteSource)
        : base(first, second, third, bounds)
    {
        this.paletteSource = paletteSource;
    }

    public Argb32RowDecoder2(MemoryStream memoryStream, int first, int second, int third, Rectangle bounds, IPaletteSource paletteSource)
        : base(first, second, third, bounds)
    {
        this.paletteSource = paletteSource;
        this.memoryStream = memoryStream;
    }

    protected override void WritePixels(object destination, ref int destinationIndex, byte[] source, int sourceIndex, int unused, int count)
    {
        int[] pixels = (int[])destination;
        // With a stream, the four bytes are alpha, red, green and blue, packed from the high byte
        // down; the stream itself is not read.
        if (this.memoryStream != null)
        {
            for (int i = 0; i < count; i++)
            {
                byte[] argb = this.paletteSource.Read(source, ref sourceIndex);
                pixels[destinationIndex++] = argb[0] << 24 | argb[1] << 16 | argb[2] << 8 | argb[3];
            }
            return;
        }
        for (int i = 0; i < count; i++)
        {
            byte[] cmyk = this.paletteSource.Read(source, ref sourceIndex);
            int black = cmyk[3];
            // Each channel is (255 − ink) × (255 − black) / 255 in integer division: C=0, K=128
            // gives 255 × 127 / 255 = 127, and full ink or full black gives 0.
            int red = (255 - cmyk[0]) * (255 - black) / 255;
            int green = (255 - cmyk[1]) * (255 - black) / 255;
            int blue = (255 - cmyk[2]) * (255 - black) / 255;
            // -16777216 is 0xFF000000, so every CMYK pixel comes out fully opaque.
            pixels[destinationIndex++] = -16777216 | red << 16 | green << 8 | blue;
        }
    }

    protected override void BeginRow()
    {
        this.paletteSource.Flush();
    }

    protected override void CopyPixels(byte[] data, int offset, int count, int index)
    {
        this.paletteSource.Write(data, offset, count, index);
    }
}

/*
 * Hooks a ByteStreamReader into PackedBitmapReader: row starts and raw row bytes go straight to
 * its KtiFd overloads, and UnpackSamples packs the first three bytes of each per-pixel KtiFd
 * result into one int.
 */
using System.Collections.Generic;

internal sealed class RgbPixelReader : PackedBitmapReader
{
    private readonly ByteStreamReader reader;

    public RgbPixelReader(int width, int height, int bitsPerPixel, ImageRegion region, ByteStreamReader reader) : base(width, height, bitsPerPixel, region)
    {
        this.reader = reader;
    }

    protected override void UnpackSamples(object data, ref int index, IList<byte> bytes, int offset, int width, int count)
    {
        int[] pixels = (int[])data;
        for (int i = 0; i < count; i++)
        {
            byte[] rgb = reader.KtiFd(bytes, ref offset);
            int red = rgb[0] << 16;
            int green = rgb[1] << 8;
            int blue = rgb[2];
            // -16777216 is 0xFF000000, so alpha is 255: bytes 0x12, 0x34, 0x56 give 0xFF123456.
            pixels[index++] = -16777216 | red | green | blue;
        }
    }

    protected override void BeginRow()
    {
        reader.KtiFd();
    }

    protected override void UnpackRowBytes(IList<byte> bytes, int offset, int count, int stride)
    {
        reader.KtiFd(bytes, offset, count, stride);
    }
}

/// <summary>
/// Decodes pixels of three 16-bit samples into opaque 32-bit ARGB ints, using the byte order fixed
/// at construction. It steps bitsPerPixel / 8 bytes per pixel, so any bytes past the first six are
/// skipped.
/// </summary>
internal sealed class Rgb16Converter : PixelDecoderBase
{
    private readonly int bytesPerPixel;

    private readonly bool littleEndian;

    public Rgb16Converter(int bitsPerPixel, int width, int height, BlockRegion bounds, ByteOrder byteOrder)
        : base(bitsPerPixel, width, height, bounds)
    {
        this.littleEndian = byteOrder == ByteOrder.LittleEndian;
        this.bytesPerPixel = bitsPerPixel / 8;
    }

    protected override void WriteRow(object destination, ref int index, byte[] source, int offset, int length, int count)
    {
        var pixels = (int[])destination;
        var isLittleEndian = this.littleEndian;

        // This is 255 / 65535, which maps 16-bit samples to 8-bit. With +0.5 rounding, 65535 gives
        // 255 and 32768 gives 128.
        var scale = 0.0038910506f;
        for (int i = 0; i < count; i++)
        {
            int red, green, blue;
            if (isLittleEndian)
            {
                red = (source[offset + 1] << 8) | source[offset];
                green = (source[offset + 3] << 8) | source[offset + 2];
                blue = (source[offset + 5] << 8) | source[offset + 4];
            }
            else
            {
                red = (source[offset] << 8) | source[offset + 1];
                green = (source[offset + 2] << 8) | source[offset + 3];
                blue = (source[offset + 4] << 8) | source[offset + 5];
            }

            red = (int)((red * scale) + 0.5f);
            green = (int)((green * scale) + 0.5f);
            blue = (int)((blue * scale) + 0.5f);
            if (red > 255)
            {
                red = 255;
            }

            if (green > 255)
            {
                green = 255;
            }

            if (blue > 255)
            {
                blue = 255;
            }

            // -16777216 is 0xFF000000, which puts full alpha above the red, green and blue bytes.
            var argb = -16777216 | (red << 16) | (green << 8) | blue;
            pixels[index++] = argb;
            offset += this.bytesPerPixel;
        }
    }
}

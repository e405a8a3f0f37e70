/*
 * Turns 16-bit-per-channel RGBA samples, premultiplied by alpha, into longs that hold alpha, red,
 * green and blue in 16-bit fields from high to low. The byte order chosen at construction decides
 * how each byte pair forms a sample. WritePixels then un-premultiplies and clamps every channel
 * and moves bytesPerPixel bytes on per pixel.
 */
using System.Collections.Generic;
using ZenviNor;
using ZenviNor.FileFormats.Tiff.Enums;

/// <summary>
/// Converts premultiplied 16-bit RGBA samples into packed 64-bit pixels.
/// </summary>
internal sealed class Rgba16Decoder : RasterBitWriter
{
    private readonly int bytesPerPixel;
    private readonly bool isLittleEndian;

    public Rgba16Decoder(int bitsPerPixel, int width, int height, Rectangle bounds, TiffByteOrder byteOrder)
        : base(bitsPerPixel, width, height, bounds)
    {
        bytesPerPixel = bitsPerPixel / 8;
        isLittleEndian = byteOrder == TiffByteOrder.LittleEndian;
    }

    protected override void WritePixels(object destination, ref int index, IList<byte> data, int offset, int row, int count)
    {
        long[] pixels = (long[])destination;
        bool littleEndian = isLittleEndian;
        for (int i = 0; i < count; i++)
        {
            int red, green, blue, alpha;
            if (littleEndian)
            {
                // Little-endian pairs put the low byte first, so the bytes 0x34, 0x12 give 0x1234.
                red = data[offset + 1] << 8 | data[offset];
                green = data[offset + 3] << 8 | data[offset + 2];
                blue = data[offset + 5] << 8 | data[offset + 4];
                alpha = data[offset + 7] << 8 | data[offset + 6];
            }
            else
            {
                red = data[offset] << 8 | data[offset + 1];
                green = data[offset + 2] << 8 | data[offset + 3];
                blue = data[offset + 4] << 8 | data[offset + 5];
                alpha = data[offset + 6] << 8 | data[offset + 7];
            }

            int r, g, b;
            if (alpha != 0)
            {
                // Example: alpha 32768 and red 16384 give 65535 / 32768 * 16384 + 0.5 = 32768.
                float factor = 65535f / alpha;
                r = (int)(red * factor + 0.5);
                g = (int)(green * factor + 0.5);
                b = (int)(blue * factor + 0.5);
            }
            else
            {
                // A zero alpha keeps the stored channel values instead of dividing by zero.
                r = red;
                g = green;
                b = blue;
            }

            // A channel larger than its alpha scales past 65535, so each channel is capped.
            if (r > 65535)
            {
                r = 65535;
            }

            if (g > 65535)
            {
                g = 65535;
            }

            if (b > 65535)
            {
                b = 65535;
            }

            // Each field is cast to long before shifting. An int shift by 48 would use only the
            // low five bits of the count, shifting by 16 and losing alpha's position.
            pixels[index++] = (long)alpha << 48 | (long)r << 32 | (long)g << 16 | (long)b;
            offset += bytesPerPixel;
        }
    }
}

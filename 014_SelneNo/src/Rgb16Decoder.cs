/*
 * Converts rows of 16-bit-per-channel RGBA samples into packed 32-bit ARGB ints, reading each
 * channel in the TIFF byte order. Color is divided by alpha to undo premultiplication, then each
 * channel is scaled from 0–65535 to 0–255 and clamped.
 */
using SelneNo;
using SelneNo.FileFormats.Tiff.Enums;

internal sealed class Rgb16Decoder : PackedPixelReader
{
    private readonly int bytesPerPixel;
    private readonly bool littleEndian;

    public Rgb16Decoder(int bitsPerPixel, int width, int height, Rectangle bounds, TiffByteOrder byteOrder) : base(bitsPerPixel, width, height, bounds)
    {
        littleEndian = byteOrder == TiffByteOrder.LittleEndian;
        bytesPerPixel = bitsPerPixel / 8;
    }

    protected override void CopyPixels(object destination, ref int index, byte[] data, int offset, int rowIndex, int count)
    {
        int[] pixels = (int[])destination;
        // Equals 255 / 65535, so 65535 maps to 255 after rounding.
        float scale = 0.0038910506f;
        for (int i = 0; i < count; i++)
        {
            int red16, green16, blue16, alpha16;
            if (littleEndian)
            {
                red16 = data[offset + 1] << 8 | data[offset];
                green16 = data[offset + 3] << 8 | data[offset + 2];
                blue16 = data[offset + 5] << 8 | data[offset + 4];
                alpha16 = data[offset + 7] << 8 | data[offset + 6];
            }
            else
            {
                red16 = data[offset] << 8 | data[offset + 1];
                green16 = data[offset + 2] << 8 | data[offset + 3];
                blue16 = data[offset + 4] << 8 | data[offset + 5];
                alpha16 = data[offset + 6] << 8 | data[offset + 7];
            }

            int red, green, blue;
            // Example: red16 16384 with alpha16 32768 gives a factor of about 2, red of about
            // 32768, and 128 after scaling.
            if (alpha16 != 0)
            {
                float factor = 65535f / alpha16;
                red = (int)(red16 * factor + 0.5);
                green = (int)(green16 * factor + 0.5);
                blue = (int)(blue16 * factor + 0.5);
            }
            else
            {
                // Zero alpha leaves the color as read, avoiding a division by zero.
                red = red16;
                green = green16;
                blue = blue16;
            }

            red = (int)(red * scale + 0.5f);
            green = (int)(green * scale + 0.5f);
            blue = (int)(blue * scale + 0.5f);
            int alpha = (int)(alpha16 * scale + 0.5f);
            // Clamping catches colors larger than alpha, e.g. red16 40000 over alpha16 20000
            // becomes 131070, then 510 after scaling, then 255.
            if (alpha > 255)
            {
                alpha = 255;
            }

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

            pixels[index++] = alpha << 24 | red << 16 | green << 8 | blue;
            // Each pixel reads eight bytes but advances by bitsPerPixel / 8.
            offset += bytesPerPixel;
        }
    }
}

/*
 * Turns runs of 64-bit RGBA pixels, 16 bits per channel in either byte order, into packed 32-bit
 * ARGB ints. Each pixel's color is divided by its alpha, then every channel is scaled to 8 bits
 * and clamped to 255. The base class supplies the buffers and offsets.
 */
using System.Collections.Generic;
using Aspose.PSD.FileFormats.Tiff.Enums;
using Stream = System.IO.Stream;

sealed class Rgba64ToArgbDecoder : PackedBitReader
{
    #region fields
    private readonly int pixelStride;
    private readonly bool isLittleEndian;
    #endregion

    #region ctor

    #region ctor1
    public Rgba64ToArgbDecoder(int a, int b, int c, Aspose.PSD.Rectangle g, TiffByteOrder k)
        : base(a, b, c, g)
    {
        isLittleEndian = k == TiffByteOrder.LittleEndian;
        // With a = 64 the stride is 8 bytes, matching the four 2-byte channels read per pixel.
        pixelStride = a / 8;
    }
    #endregion

    #endregion

    #region methods

    #region me21
    protected override void EmitRun(object a, ref int b, IList<byte> c, int g, int k, int l)
    {
        var pixels = (int[])a;

        bool isLittleEndian = this.isLittleEndian;

        // Equals 255 / 65535, which maps the 16-bit range onto 0..255.
        var scale = 0.0038910506f;

        for (int i = 0; i < l; i++)
        {
            int red16;
            int green16;
            int blue16;
            int alpha16;
            if (isLittleEndian)
            {
                // Little-endian puts the low byte first: bytes 0x34, 0x12 give 0x1234.
                red16 = (c[g + 1] << 8) | c[g];
                green16 = (c[g + 3] << 8) | c[g + 2];
                blue16 = (c[g + 5] << 8) | c[g + 4];
                alpha16 = (c[g + 7] << 8) | c[g + 6];
            }
            else
            {
                red16 = (c[g] << 8) | c[g + 1];
                green16 = (c[g + 2] << 8) | c[g + 3];
                blue16 = (c[g + 4] << 8) | c[g + 5];
                alpha16 = (c[g + 6] << 8) | c[g + 7];
            }

            int red;
            int green;
            int blue;
            // Zero alpha keeps the channels as read, which avoids dividing by zero.
            if (alpha16 != 0)
            {
                // Divides out alpha: with alpha16 32768 and red16 16384 the factor is about 2, red
                // becomes about 32768, and scaling gives 128.
                float factor = (float)(65535 / (float)alpha16);

                red = (int)((red16 * factor) + 0.5);
                green = (int)((green16 * factor) + 0.5);
                blue = (int)((blue16 * factor) + 0.5);
            }
            else
            {
                red = red16;
                green = green16;
                blue = blue16;
            }

            red = (int)((red * scale) + 0.5f);
            green = (int)((green * scale) + 0.5f);
            blue = (int)((blue * scale) + 0.5f);

            int alpha = (int)(alpha16 * scale + 0.5f);

            // Dividing by alpha can push a channel past the 16-bit range, so each result is capped
            // at 255.
            if (alpha > 255) alpha = 255;
            if (red > 255) red = 255;
            if (green > 255) green = 255;
            if (blue > 255) blue = 255;

            int argb = (alpha << 24) | (red << 16) | (green << 8) | blue;
            pixels[b++] = argb;

            g += pixelStride;
        }
    }
    #endregion

    #endregion
}

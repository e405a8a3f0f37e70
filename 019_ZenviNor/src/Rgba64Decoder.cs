/*
 * Converts 16-bit-per-channel RGBA samples into packed 32-bit ARGB ints. The four samples of each
 * pixel are read in the configured byte order. Colour is divided by alpha when alpha is nonzero.
 * Every channel is then reduced to 8 bits and packed alpha, red, green, blue from the top byte
 * down.
 */
using System.Collections.Generic;
using ZenviNor;
using ZenviNor.FileFormats.Tiff.Enums;

internal sealed class Rgba64Decoder : RasterBitWriter
{
    private readonly int bytesPerSample;

    private readonly bool littleEndian;

    public Rgba64Decoder(int bitsPerSample, int samplesPerPixel, int width, Rectangle bounds, TiffByteOrder byteOrder)
        : base(bitsPerSample, samplesPerPixel, width, bounds)
    {
        littleEndian = byteOrder == TiffByteOrder.LittleEndian;
        // bitsPerSample divided by 8; WritePixels advances sourceIndex by this after each pixel.
        bytesPerSample = bitsPerSample / 8;
    }

    protected override void WritePixels(object pixels, ref int pixelIndex, IList<byte> source, int sourceIndex, int row, int count)
    {
        int[] array = (int[])pixels;
        bool flag = littleEndian;
        // Equals 255/65535, that is 1/257, mapping 0..65535 onto 0..255. For example, 65535 gives
        // 255.5 before truncation, so 255.
        float num = 0.0038910506f;
        for (int i = 0; i < count; i++)
        {
            int num2;
            int num3;
            int num4;
            int num5;
            if (flag)
            {
                num2 = (source[sourceIndex + 1] << 8) | source[sourceIndex];
                num3 = (source[sourceIndex + 3] << 8) | source[sourceIndex + 2];
                num4 = (source[sourceIndex + 5] << 8) | source[sourceIndex + 4];
                num5 = (source[sourceIndex + 7] << 8) | source[sourceIndex + 6];
            }
            else
            {
                num2 = (source[sourceIndex] << 8) | source[sourceIndex + 1];
                num3 = (source[sourceIndex + 2] << 8) | source[sourceIndex + 3];
                num4 = (source[sourceIndex + 4] << 8) | source[sourceIndex + 5];
                num5 = (source[sourceIndex + 6] << 8) | source[sourceIndex + 7];
            }
            int num6;
            int num7;
            int num8;
            // Undoes premultiplied alpha by scaling colour by 65535/alpha. Example: red 16384 with
            // alpha 32768 becomes about 32768, then about 128 after reduction. Zero alpha leaves
            // colour as read and avoids division by zero.
            if (num5 != 0)
            {
                float num9 = 65535f / (float)num5;
                num6 = (int)((float)num2 * num9 + 0.5);
                num7 = (int)((float)num3 * num9 + 0.5);
                num8 = (int)((float)num4 * num9 + 0.5);
            }
            else
            {
                num6 = num2;
                num7 = num3;
                num8 = num4;
            }
            num6 = (int)((float)num6 * num + 0.5f);
            num7 = (int)((float)num7 * num + 0.5f);
            num8 = (int)((float)num8 * num + 0.5f);
            int num10 = (int)((float)num5 * num + 0.5f);
            // Colour larger than alpha exceeds 65535 after the division, so each channel is
            // clamped to 255.
            if (num10 > 255)
            {
                num10 = 255;
            }
            if (num6 > 255)
            {
                num6 = 255;
            }
            if (num7 > 255)
            {
                num7 = 255;
            }
            if (num8 > 255)
            {
                num8 = 255;
            }
            int num11 = (num10 << 24) | (num6 << 16) | (num7 << 8) | num8;
            array[pixelIndex++] = num11;
            sourceIndex += bytesPerSample;
        }
    }
}

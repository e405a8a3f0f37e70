/*
 * Packs 3-byte RGB pixels into 2-byte 15-bit values: each channel is scaled to 0..31, with red in
 * bits 0–4, green in 5–9 and blue in 10–14, written low byte first.
 */
using System;

internal sealed class Rgb555Converter2 : PixelRowWriter
{
    // Convert RGB to RGB16
    protected override void ConvertPixels(byte[] source, int sourceOffset, int bitOffset, int width, int height, byte[] destination, int destOffset, int destStride)
    {
        for (int index = 0; index < height; index++)
        {
            int readPtr = sourceOffset + TargetStride * index;
            int cPtr = index * destStride + destOffset;
            for (int ptr = 0; ptr < width; ptr++)
            {
                int readPtr2 = ptr * 3 + readPtr;
                byte red = source[readPtr2++];
                byte green = source[readPtr2++];
                byte b_val = source[readPtr2];
                // 8.2258... is 255 / 31, and adding 0.5 rounds the result; 255 gives 31.0 + 0.5,
                // which is 31, and 128 gives 15.56 + 0.5, which is 16.
                int result = ((int)(red / 8.225806451612904 + 0.5) & 31)
                    | (((int)(green / 8.225806451612904 + 0.5) & 31) << 5)
                    | ((int)(b_val / 8.225806451612904 + 0.5) & 31) << 10;
                destination[cPtr++] = (byte)result;
                // Masking with 65280 (0xFF00) and shifting right by 8 yields the high byte; bit 15
                // is always 0.
                destination[cPtr++] = (byte)((result & 65280) >> 8);
            }
        }
    }
}

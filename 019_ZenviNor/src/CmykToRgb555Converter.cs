/*
 * Converts 4-byte CMYK pixels into 2-byte little-endian 15-bit RGB, with blue in bits 0–4, green
 * in bits 5–9 and red in bits 10–14.
 */
using System;

/// <summary>
/// 8 bits per channel CMYK to packed 15-bit RGB
/// </summary>
internal sealed class CmykToRgb555Converter : PixelFormatConverter
{
    /// <summary>
    /// 255/31, so an 8-bit channel divided by it and rounded gives 0..31: 255 gives 31, 128 gives
    /// 15.56 + 0.5, which is 16.
    /// </summary>
    const double Div31 = (double)byte.MaxValue / 31;

    protected override void ConvertRows(byte[] src, int offset, int srcX, int width, int height, byte[] dst, int dstX, int dstW)
    {
        for (int y = 0; y < height; y++)
        {
            // Get pixel
            int srcY = offset + DestStride * y;
            
            int dstY = y * dstW + dstX;

            int currPtr = dstY;

            for (int x = 0; x < width; x++, currPtr += 2)
            {
                int currPxl;

                // Get input pixel
                currPxl = x * 4 + srcY;
                
                // The subtraction here and the one in the RGB formula cancel, so each channel
                // works out to inkByte * kByte / 255, truncated: bytes 128 and 255 give 128.
                double c = 1.0 - (src[currPxl++] / 255.0);
                double m = 1.0 - (src[currPxl++] / 255.0);
                double y1 = 1.0 - (src[currPxl++] / 255.0);
                double k = 1.0 - (src[currPxl] / 255.0);

                // Convert to RGB
                byte ordinanceR = (byte)Math.Max(0, Math.Min(255, 255 * (1.0 - c) * (1.0 - k)));
                byte ordinanceG = (byte)Math.Max(0, Math.Min(255, 255 * (1.0 - m) * (1.0 - k)));
                byte ordinanceB = (byte)Math.Max(0, Math.Min(255, 255 * (1.0 - y1) * (1.0 - k)));

                // The 0x1F mask keeps each channel at five bits, and blue goes into the lowest
                // bits.
                int indHigh = 0x1F & (int)(ordinanceB / Div31 + 0.5f);

                int column = indHigh;

                indHigh = 0x1F & (int)(ordinanceG / Div31 + 0.5f);

                column |= indHigh << 5;

                indHigh = 0x1F & (int)(ordinanceR / Div31 + 0.5f);

                column |= indHigh << 10;

                // Set output pixel
                dst[currPtr] = (byte)column;
                // The high byte is written second, and its top bit is always zero because column
                // never exceeds 0x7FFF.
                dst[currPtr + 1] = (byte)((column & 0xFF00) >> 8);
            }
        }
    }
}

/*
 * Converts 4-byte CMYK pixels into 2-byte little-endian 15-bit RGB for ConvertRows16, with blue in
 * bits 0–4, green in 5–9 and red in 10–14, using the same arithmetic as CmykToRgb555Converter.
 */
using System;

/// <summary>
/// 8 bits per channel CMYK to packed 15-bit RGB
/// </summary>
internal sealed class CmykToRgb555PackingConverter : PixelRowWriter
{
    const double Div31 = (double)byte.MaxValue / 31;

    protected override void ConvertRows16(byte[] src, int offset, int srcX, int width, int height, byte[] dst, int dstX, int dstW)
    {
        for (int y = 0; y < height; y++)
        {
            int dstY;

            // Get pixel
            int srcY = offset + TargetStride * y;

            // Each destination row starts at dstY = y * dstW + dstX, and dstY is added to currPtr
            // only when the bytes are written.
            dstY = y * dstW + dstX;
            
            // currPtr counts output bytes from the start of the row, two per pixel.
            int currPtr = 0;

            for (int x = 0; x < width; x++, currPtr += 2)
            {
                // Source pixel x starts 4 * x bytes past its row start.
                int currPxl = x * 4 + srcY;
               
                double c = 1.0 - (src[currPxl++] / 255.0);
                double m = 1.0 - (src[currPxl++] / 255.0);
                double y1 = 1.0 - (src[currPxl++] / 255.0);
                double k = 1.0 - (src[currPxl] / 255.0);
                
                // The two subtractions cancel, so R is cByte * kByte / 255, clamped and truncated:
                // bytes 255 and 255 give 255.
                byte ordinanceR = (byte)Math.Max(0, Math.Min(255, 255 * (1.0 - c) * (1.0 - k)));
                byte ordinanceG = (byte)Math.Max(0, Math.Min(255, 255 * (1.0 - m) * (1.0 - k)));
                byte ordinanceB = (byte)Math.Max(0, Math.Min(255, 255 * (1.0 - y1) * (1.0 - k)));

                // Dividing by 255/31 and adding 0.5 rounds to five bits: 255 gives 31.
                int indHigh = 0x1F & (int)(ordinanceB / Div31 + 0.5f);

                int column = indHigh;

                indHigh = 0x1F & (int)(ordinanceG / Div31 + 0.5f);

                column |= indHigh << 5;

                indHigh = 0x1F & (int)(ordinanceR / Div31 + 0.5f);

                column |= indHigh << 10;

                dst[currPtr + dstY] = (byte)column;
                // Because column is at most 0x7FFF, bit 15 of the high byte is zero.
                dst[currPtr + dstY + 1] = (byte)((column & 0xFF00) >> 8);
            }
        }
    }
}

/*
 * Converts two-byte packed pixels into four output bytes, with one method for the 5-5-5 layout and
 * one for 5-6-5. Each pixel is read low byte first, and its fields are scaled to 0–255 with
 * rounding. All-black pixels are written directly as four 0s and all-white pixels as four 255s.
 * Other pixels go through a floating-point formula whose first three outputs reduce algebraically
 * to the scaled channels and whose fourth reduces to the largest of them, each truncated by the
 * byte cast.
 */
using System;

internal sealed class Rgb16ToCmykConverter : PackedScanlineConverterBase
{
    protected override void ConvertRgb555ToCmyk(byte[] bytes, int xStart, int pixelsInBlock, int width, int blockHeight, byte[] values, int offset, int stride)
    {
        int indexY, indexValue, indexBytes, x;
        double tempMaximum, tempR, tempG, tempB;
        byte r, g, b;

        for (int y = 0; y < blockHeight; y++)
        {
            indexY = xStart + this.bjjh * y;
            indexValue = y * stride + offset;
            // indexBytes is the offset within the row and advances two bytes per pixel.
            for (x = 0, indexBytes = 0; x < width; x++, indexBytes += 2)
            {
                // Little-endian: the first byte supplies bits 0–7.
                int l = bytes[indexY + indexBytes] | bytes[indexY + indexBytes + 1] << 8;
                // Bit 15 is not read. Each 5-bit field is scaled so that 31 maps to 255 (31 ×
                // 8.2258 + 0.5 = 255.5) and 16 maps to 132.
                r = (byte)(8.225806451612904d * ((l & 0x7C00) >> 10) + 0.5);
                g = (byte)(8.225806451612904d * ((l & 0x3E0) >> 5) + 0.5);
                b = (byte)(8.225806451612904d * (l & 0x1F) + 0.5);
                // Black is handled separately so that the division by 1 − tempMaximum below never
                // sees zero, which happens only when every channel is 0.
                if (b == 0 && g == 0 && r == 0)
                {
                    values[indexValue++] = 0;
                    values[indexValue++] = 0;
                    values[indexValue++] = 0;
                    values[indexValue++] = 0;
                }
                else if (b == 255 && g == 255 && r == 255)
                {
                    values[indexValue++] = 255;
                    values[indexValue++] = 255;
                    values[indexValue++] = 255;
                    values[indexValue++] = 255;
                }
                else
                {
                    tempB = 1d - b / 255d;
                    tempG = 1d - g / 255d;
                    tempR = 1d - r / 255d;
                    // tempMaximum is the smallest inverted channel, equal to one minus the
                    // brightest channel divided by 255.
                    tempMaximum = Math.Min(Math.Min(Math.Min(1d, tempR), tempG), tempB);
                    tempR = (tempR - tempMaximum) / (1d - tempMaximum);
                    tempG = (tempG - tempMaximum) / (1d - tempMaximum);
                    tempB = (tempB - tempMaximum) / (1d - tempMaximum);
                    // Expanded, 255 × (1 − (tempR − m) / (1 − m)) × (1 − m) equals r, so cyan ≈ r
                    // and key ≈ the largest of r, g and b. For r 66, g 132 and b 0, the outputs
                    // come out at about 66, 132, 0 and 132.
                    byte cyan = (byte)Math.Max(0d, Math.Min((double)0xFF, 255d * (1d - tempR) * (1d - tempMaximum)));
                    byte magenta = (byte)Math.Max(0d, Math.Min((double)0xFF, 255d * (1d - tempG) * (1d - tempMaximum)));
                    byte yellow = (byte)Math.Max(0d, Math.Min((double)0xFF, 255d * (1d - tempB) * (1d - tempMaximum)));
                    byte key = (byte)Math.Max(0d, Math.Min((double)0xFF, 255d * (1d - tempMaximum)));

                    values[indexValue++] = cyan;
                    values[indexValue++] = magenta;
                    values[indexValue++] = yellow;
                    values[indexValue++] = key;
                }
            }
        }
    }

    protected override void ConvertRgb565ToCmyk(byte[] bytes, int xStart, int pixelsInBlock, int width, int blockHeight, byte[] values, int offset, int stride)
    {
        int indexY, indexValue, indexBytes, x;
        double tempMaximum, tempR, tempG, tempB;
        byte r, g, b;

        for (int y = 0; y < blockHeight; y++)
        {
            indexY = xStart + this.bjjh * y;
            indexValue = y * stride + offset;
            for (x = 0, indexBytes = 0; x < width; x++, indexBytes += 2)
            {
                int l = bytes[indexY + indexBytes] | bytes[indexY + indexBytes + 1] << 8;
                // The 6-bit green field uses the factor 4.0476, so 63 maps to 255, while red and
                // blue keep the 5-bit factor.
                r = (byte)(8.225806451612904d * ((l & 0xF800) >> 11) + 0.5);
                g = (byte)(4.0476190476190474d * ((l & 0x7E0) >> 5) + 0.5);
                b = (byte)(8.225806451612904d * (l & 0x1F) + 0.5);
                // The same black, white and general branches apply as in the 5-5-5 method.
                if (b == 0 && g == 0 && r == 0)
                {
                    values[indexValue++] = 0;
                    values[indexValue++] = 0;
                    values[indexValue++] = 0;
                    values[indexValue++] = 0;
                }
                else if (b == 255 && g == 255 && r == 255)
                {
                    values[indexValue++] = 255;
                    values[indexValue++] = 255;
                    values[indexValue++] = 255;
                    values[indexValue++] = 255;
                }
                else
                {
                    tempB = 1d - b / 255d;
                    tempG = 1d - g / 255d;
                    tempR = 1d - r / 255d;
                    tempMaximum = Math.Min(Math.Min(Math.Min(1d, tempR), tempG), tempB);
                    tempR = (tempR - tempMaximum) / (1d - tempMaximum);
                    tempG = (tempG - tempMaximum) / (1d - tempMaximum);
                    tempB = (tempB - tempMaximum) / (1d - tempMaximum);
                    byte cyan = (byte)Math.Max(0d, Math.Min((double)0xFF, 255d * (1d - tempR) * (1d - tempMaximum)));
                    byte magenta = (byte)Math.Max(0d, Math.Min((double)0xFF, 255d * (1d - tempG) * (1d - tempMaximum)));
                    byte yellow = (byte)Math.Max(0d, Math.Min((double)0xFF, 255d * (1d - tempB) * (1d - tempMaximum)));
                    byte key = (byte)Math.Max(0d, Math.Min((double)0xFF, 255d * (1d - tempMaximum)));

                    values[indexValue++] = cyan;
                    values[indexValue++] = magenta;
                    values[indexValue++] = yellow;
                    values[indexValue++] = key;
                }
            }
        }
    }
}

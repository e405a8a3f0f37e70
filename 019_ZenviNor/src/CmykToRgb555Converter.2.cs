/*
 * Converts rows of four-byte CMYK pixels into two-byte RGB pixels with five bits per channel,
 * writing each packed value low byte first.
 */
using System;

internal sealed class CmykToRgb555Converter : PixelConverterBase
{
    public CmykToRgb555Converter() { }

    protected override void ConvertScanline(byte[] source, int sourceOffset, int sourceLength, int width, int rows, byte[] destination, int destinationOffset, int destinationStride)
    {
        for (int row = 0; row < rows; row++)
        {
            // Source rows start ctpw bytes apart and each pixel takes four bytes, while
            // destination rows start destinationStride bytes apart and each pixel takes two.
            int rowStart = sourceOffset + ctpw * row;
            int target = row * destinationStride + destinationOffset;

            for (int x = 0; x < width; x++)
            {
                int index = x * 4 + rowStart;

                // Each channel becomes 1 - byte/255, so a stored 255 counts as no ink. Red
                // therefore equals byte0 * byte3 / 255; for example, 255 and 128 give 128.
                double cyan = 1 - source[index++] / (double) byte.MaxValue;
                double magenta = 1 - source[index++] / (double) byte.MaxValue;
                double yellow = 1 - source[index++] / (double) byte.MaxValue;
                double black = 1 - source[index] / (double) byte.MaxValue;

                byte red =
                    (byte) Math.Max(0, Math.Min(byte.MaxValue,
                        byte.MaxValue * (1 - cyan) * (1 - black)));

                byte green =
                    (byte) Math.Max(0, Math.Min(byte.MaxValue,
                        byte.MaxValue * (1 - magenta) * (1 - black)));

                byte blue =
                    (byte) Math.Max(0, Math.Min(byte.MaxValue,
                        byte.MaxValue * (1 - yellow) * (1 - black)));

                // Dividing by 255/31 and adding 0.5 rounds each 0–255 channel to 0–31. Blue fills
                // bits 0–4, green bits 5–9 and red bits 10–14, so pure red (255, 0, 0) packs to
                // 0x7C00.
                int packed = 31 & (int) (blue / 8.225806451612904 + 0.5) | (31 &
                                                                       (int) (green / 8.225806451612904
                                                                              + 0.5)) <<
                       5 | (31 & (int) (red / 8.225806451612904 + 0.5)) <<
                       10;

                // For 0x7C00 the bytes written are 0x00 and then 0x7C. Bit 15 is never set.
                destination[target++] = (byte) packed;
                destination[target++] = (byte) ((packed & 65280) >> 8);
            }
        }
    }
}

/*
 * Turns four-byte CMYK pixels into two-byte pixels holding three 5-bit channels, with the low byte
 * written first.
 */
#pragma warning disable
using System;


/// <summary>
/// Converts CMYK rows to 15-bit RGB.
/// </summary>
internal sealed class CmykToRgb565Converter : FloatConverterBase
{
    public CmykToRgb565Converter()
    {
    }

    protected override void ConvertRows(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        for (int y = 0; y < height; y++)
        {
            int rowOffset = sourceOffset + SourceStride * y;
            int destinationIndex = y * destinationStride + destinationOffset;
            for (int x = 0; x < width; x++)
            {
                int index = x * 4 + rowOffset;
                // Each byte is inverted here and inverted back in the formulas below, so red works
                // out to the cyan byte times the black byte divided by 255. Bytes 128 and 255 give
                // about 128.
                double cyan = 1d - source[index++] / 255d;
                double magenta = 1d - source[index++] / 255d;
                double yellow = 1d - source[index++] / 255d;
                double black = 1d - source[index] / 255d;
                byte red = (byte)Math.Max(0d, Math.Min(255d, 255d * (1d - cyan) * (1d - black)));
                byte green = (byte)Math.Max(0d, Math.Min(255d, 255d * (1d - magenta) * (1d - black)));
                byte blue = (byte)Math.Max(0d, Math.Min(255d, 255d * (1d - yellow) * (1d - black)));
                // Dividing by 255/31 and adding 0.5 rounds each 0..255 channel to 0..31, so 255
                // gives 31. Blue fills bits 0-4, green bits 5-9 and red bits 10-14, and bit 15
                // stays 0.
                int packed = (31 & (int)(blue / 8.225806451612904 + 0.5))
                    | ((31 & (int)(green / 8.225806451612904 + 0.5)) << 5)
                    | ((31 & (int)(red / 8.225806451612904 + 0.5)) << 10);
                destination[destinationIndex++] = (byte)packed;
                destination[destinationIndex++] = (byte)((packed & 0xFF00) >> 8);
            }
        }
    }
}

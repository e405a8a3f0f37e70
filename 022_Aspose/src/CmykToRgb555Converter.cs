/*
 * Converts rows of 4-byte CMYK pixels into 16-bit RGB555 pixels of two bytes each, low byte first;
 * blue takes bits 0-4, green bits 5-9, red bits 10-14, and bit 15 stays 0.
 */
using System;

internal sealed class CmykToRgb555Converter : PixelConverterBase
{
    public CmykToRgb555Converter()
    {
    }


    protected override void ConvertRow(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        for (int row = 0; row < height; row++)
        {
            int rowStart = sourceOffset + rowStride * row;
            int destinationIndex = row * destinationStride + destinationOffset;
            for (int column = 0; column < width; column++)
            {
                int sourceIndex = column * 4 + rowStart;
                // A source byte of 255 gives an ink of 0, so in raw bytes red = 255 * (c/255) *
                // (k/255): all four bytes at 255 give white, and a k byte of 0 gives black.
                double cyan = 1d - source[sourceIndex++] / 255d;
                double magenta = 1d - source[sourceIndex++] / 255d;
                double yellow = 1d - source[sourceIndex++] / 255d;
                double black = 1d - source[sourceIndex] / 255d;
                byte red = (byte)Math.Max(0d, Math.Min(255d, 255d * (1d - cyan) * (1d - black)));
                byte green = (byte)Math.Max(0d, Math.Min(255d, 255d * (1d - magenta) * (1d - black)));
                byte blue = (byte)Math.Max(0d, Math.Min(255d, 255d * (1d - yellow) * (1d - black)));
                // 8.2258... is 255/31, so each 0-255 channel is rounded to 0-31; 255 gives 31.5,
                // which truncates to 31.
                int packed = (31 & (int)(blue / 8.225806451612904 + 0.5))
                    | ((31 & (int)(green / 8.225806451612904 + 0.5)) << 5)
                    | ((31 & (int)(red / 8.225806451612904 + 0.5)) << 10);
                destination[destinationIndex++] = (byte)packed;
                destination[destinationIndex++] = (byte)((packed & 65280) >> 8);
            }
        }
    }
}

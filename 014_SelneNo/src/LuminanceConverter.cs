/*
 * Converts 4-byte CMYK pixels to one gray byte each. It first forms RGB as 255 × (c/255) × (k/255)
 * of the stored bytes, then weights the channels 0.2126, 0.7152 and 0.0722 and truncates the sum.
 */
using System;

internal sealed class LuminanceConverter : PixelConverterBase
{
    protected override void ConvertPixels(byte[] data, int offset, int bitOffset, int width, int scanLinesCount, byte[] unpackedData, int unpackedOffset, int rowStride)
    {
        for (int row = 0; row < scanLinesCount; row++)
        {
            int position = offset + sourceStride * row;
            int destinationPosition = row * rowStride + unpackedOffset;
            for (int x = 0; x < width; x++)
            {
                double cyan = 1d - data[position++] / 255d;
                double magenta = 1d - data[position++] / 255d;
                double yellow = 1d - data[position++] / 255d;
                double black = 1d - data[position++] / 255d;
                double red = Math.Max(0d, Math.Min(255d, 255d * (1d - cyan) * (1d - black)));
                double green = Math.Max(0d, Math.Min(255d, 255d * (1d - magenta) * (1d - black)));
                double blue = Math.Max(0d, Math.Min(255d, 255d * (1d - yellow) * (1d - black)));
                // Stored bytes 255, 0, 0, 255 give red 255, green 0 and blue 0, which yields gray
                // 0.2126 × 255 = 54.2, stored as 54.
                unpackedData[destinationPosition++] = (byte)(0.2126 * red + 0.7152 * green + 0.0722 * blue);
            }
        }
    }
}

/*
 * Converts four-byte pixels to four-byte pixels. The first three bytes go through a luma–chroma to
 * RGB formula whose result is subtracted from 255, clamped and truncated, and the fourth byte is
 * copied unchanged.
 */
using System;

internal sealed class YcckToRgbConverter : PixelConverterBase
{
    public YcckToRgbConverter()
    {
    }

    protected override void ConvertRows(byte[] source, int sourceOffset, int bitOffset, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        for (int row = 0; row < height; row++)
        {
            int sourceIndex = sourceOffset + SourceStride * row;
            int destinationIndex = row * destinationStride + destinationOffset;
            for (int x = 0; x < width; x++)
            {
                byte luma = source[sourceIndex++];
                byte blueDifference = source[sourceIndex++];
                byte redDifference = source[sourceIndex++];
                byte black = source[sourceIndex++];
                // The constants are the chroma coefficients times 128, so chroma bytes of 128
                // cancel out. Bytes (255, 128, 128) give red and green of 0 and blue of about
                // 0.03, which is stored as 0.
                double red = 255d - (luma + redDifference * 1.402 - 179.456);
                double green = 255d - (luma - 0.34414 * blueDifference - 0.71414 * redDifference + 135.45984);
                double blue = 255d - (luma + 1.7718 * blueDifference - 226.816);
                destination[destinationIndex++] = (byte)Math.Max(0.0, Math.Min(255.0, red));
                destination[destinationIndex++] = (byte)Math.Max(0.0, Math.Min(255.0, green));
                destination[destinationIndex++] = (byte)Math.Max(0.0, Math.Min(255.0, blue));
                destination[destinationIndex++] = black;
            }
        }
    }
}

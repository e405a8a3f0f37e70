/*
 * Converts 4-byte Y, Cb, Cr, K pixels to 4-byte output, row by row using SourceStride and
 * destinationStride. The three color channels come from YCbCr-to-RGB coefficients, are inverted as
 * 255 minus the result and clamped to 0..255. The K byte is copied unchanged as the fourth byte.
 */
using System;

internal sealed class YcckToRgbaConverter : FloatConverterBase
{
    public YcckToRgbaConverter()
    {
    }

    protected override void ConvertRow(byte[] source, int sourceOffset, int sourceLength, int width, int rowCount, byte[] destination, int destinationOffset, int destinationStride)
    {
        int destIndex, sourceIndex;
        int row = 0;
        while (row < rowCount)
        {
            int rowStart = sourceOffset + SourceStride * row;
            destIndex = row * destinationStride + destinationOffset;
            sourceIndex = rowStart;
            for (int column = 0; column < width; column++)
            {
                byte luma = source[sourceIndex++];
                byte blueDifference = source[sourceIndex++];
                byte redDifference = source[sourceIndex++];
                byte black = source[sourceIndex++];
                // The constant terms center the chroma at 128; for example, 179.456 is 1.402 ×
                // 128, so with Y 100 and Cr 128, red is 255 - 100 = 155.
                double red = 255d - (luma + redDifference * 1.402 - 179.456);
                double green = 255d - (luma - 0.34414 * blueDifference - 0.71414 * redDifference + 135.45984);
                double blue = 255d - (luma + 1.7718 * blueDifference - 226.816);
                // Casting the clamped double to byte truncates the fraction, so 154.7 becomes 154.
                destination[destIndex++] = (byte)Math.Max(0, Math.Min(255, red));
                destination[destIndex++] = (byte)Math.Max(0, Math.Min(255, green));
                destination[destIndex++] = (byte)Math.Max(0, Math.Min(255, blue));
                destination[destIndex++] = black;
            }
            ++row;
        }
    }
}

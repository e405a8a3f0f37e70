/*
 * Converts four-byte pixels to two-byte grey-plus-alpha pixels. Each byte becomes c = 1 -
 * byte/255, so 1 - c is just byte/255. Each colour is therefore its own byte times the fourth byte
 * over 255; for example, bytes 255, 255, 255, 128 give r = g = b ≈ 128. The colours are mixed with
 * the Rec. 709 weights, and alpha is 255.
 */
using System;

internal sealed class CmykToGrayConverter2 : PixelConverterBase
{
    public CmykToGrayConverter2() : base()
    {
    }

    protected override void ConvertCmykRowToGray(byte[] pixels, int index, int bitOffset, int width, int height, byte[] convertedPixels, int convertedIndex, int convertedStride)
    {
        for (int row = 0; row < height; row++)
        {
            int rowIndex = index + _srcStride * row;
            int ci = row * convertedStride + convertedIndex;

            for (int x = 0, xIndex = rowIndex; x < width; x++)
            {
                double c = 1.0 - pixels[xIndex++] / 255.0;
                double m = 1.0 - pixels[xIndex++] / 255.0;
                double y = 1.0 - pixels[xIndex++] / 255.0;
                double k = 1.0 - pixels[xIndex++] / 255.0;

                double r = Math.Max(0.0, Math.Min(255.0, 255.0 * (1 - c) * (1 - k)));
                double g = Math.Max(0.0, Math.Min(255.0, 255.0 * (1 - m) * (1 - k)));
                double b = Math.Max(0.0, Math.Min(255.0, 255.0 * (1 - y) * (1 - k)));

                convertedPixels[ci++] = (byte)(0.2126 * r + 0.7152 * g + 0.0722 * b); // luminosity
                convertedPixels[ci++] = 255;
            }
        }
    }
}

/*
 * Converts four-byte pixels to three-byte pixels. Each output is 255·(1 - channel)(1 - k), which
 * reduces to the source byte times the fourth byte over 255. The channels are written in reverse
 * order; for example, 10, 20, 30, 255 becomes about 30, 20, 10.
 */
using System;

internal sealed class CmykToRgbConverter4 : FloatConverterBase
{
    public CmykToRgbConverter4() : base()
    {
    }

    protected override void ConvertCmykRowToRgb(byte[] pixels, int index, int bitOffset, int width, int height, byte[] convertedPixels, int convertedIndex, int convertedStride)
    {
        int rowIndex = index;

        for (int row = 0; row < height; row++)
        {
            int ci = row * convertedStride + convertedIndex;

            for (int x = 0, xIndex = rowIndex; x < width; x++)
            {
                double c = 1.0 - pixels[xIndex++] / 255.0;
                double m = 1.0 - pixels[xIndex++] / 255.0;
                double y = 1.0 - pixels[xIndex++] / 255.0;
                double k = 1.0 - pixels[xIndex++] / 255.0;

                convertedPixels[ci++] = (byte)Math.Max(0.0, Math.Min(255.0, 255.0 * (1 - y) * (1 - k)));
                convertedPixels[ci++] = (byte)Math.Max(0.0, Math.Min(255.0, 255.0 * (1 - m) * (1 - k)));
                convertedPixels[ci++] = (byte)Math.Max(0.0, Math.Min(255.0, 255.0 * (1 - c) * (1 - k)));
            }

            // The source row start advances by _srcStride after each row, while the output row
            // start is recomputed from row and convertedStride.
            rowIndex += _srcStride;
        }
    }
}

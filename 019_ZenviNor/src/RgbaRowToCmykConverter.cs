/*
 * Converts four-byte pixels to C, M, Y, K bytes, using the first three bytes as r, g, b. K is the
 * smallest inverted channel, and the other inks are rescaled relative to what K leaves.
 */
using System;

internal sealed class RgbaRowToCmykConverter : PixelConverterBase
{
    public RgbaRowToCmykConverter() : base()
    {
    }

    protected override void ConvertRgbaRowToCmyk(byte[] pixels, int index, int bitOffset, int width, int height, byte[] convertedPixels, int convertedIndex, int convertedStride)
    {
        double minimum;

        for (int row = 0; row < height; row++)
        {
            int cmykIndex = index + _srcStride * row;
            int ci = row * convertedStride + convertedIndex;

            for (int x = 0, xCmykIndex = cmykIndex; x < width; x++)
            {
                double c = 1.0 - pixels[xCmykIndex++] / 255.0;
                double m = 1.0 - pixels[xCmykIndex++] / 255.0;
                double y = 1.0 - pixels[xCmykIndex++] / 255.0;
                // The fourth source byte plays no part in the result.
                xCmykIndex++;

                // Example: r=g=b=128 gives c=m=y≈0.498, so K≈0.498, the inks become 0 and the
                // output is about 0, 0, 0, 127.
                minimum = Math.Min(Math.Min(Math.Min(1, c), m), y);

                // Only r = g = b = 0 reaches this; it zeroes the inks so 1 - minimum is never a
                // divisor.
                if (Math.Abs(minimum - 1) < 0.001)
                {
                    y = m = c = 0;
                }
                else
                {
                    c = (c - minimum) / (1 - minimum);
                    m = (m - minimum) / (1 - minimum);
                    y = (y - minimum) / (1 - minimum);
                }

                // convert values
                convertedPixels[ci++] = (byte)Math.Max(0.0, Math.Min(255.0, 255.0 * c));
                convertedPixels[ci++] = (byte)Math.Max(0.0, Math.Min(255.0, 255.0 * m));
                convertedPixels[ci++] = (byte)Math.Max(0.0, Math.Min(255.0, 255.0 * y));
                convertedPixels[ci++] = (byte)Math.Max(0.0, Math.Min(255.0, 255.0 * minimum));
            }
        }
    }
}

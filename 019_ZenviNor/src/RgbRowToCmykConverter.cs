/*
 * Converts rows of three-byte r, g, b pixels to four-byte C, M, Y, K pixels. Each channel is
 * inverted to 1 - value/255, and K is the smallest of the three. The other inks are then rescaled
 * to what remains after K.
 */
using System;

internal sealed class RgbRowToCmykConverter : PixelConverterBase
{
    public RgbRowToCmykConverter() : base()
    {
    }

    protected override void ConvertRgbRowToCmyk(byte[] pixels, int index, int bitOffset, int width, int height, byte[] convertedPixels, int convertedIndex, int convertedStride)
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

                // Example: r=255, g=0, b=0 gives c=0, m=y=1 and minimum 0, so the output is 0,
                // 255, 255, 0.
                minimum = Math.Min(Math.Min(Math.Min(1, c), m), y);

                // minimum comes near 1 only for r = g = b = 0, since one step up already gives
                // 0.996. Zeroing the inks there avoids dividing by 1 - minimum and yields 0, 0, 0,
                // 255.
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

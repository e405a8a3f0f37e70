/*
 * Turns rows of packed pixels into four-byte output pixels, reading the first three bytes of each
 * source pixel as r, g, b. Pure black and pure white are written directly. Every other colour goes
 * through a min-based K extraction. Algebraically, that extraction gives back the three bytes in
 * the order b, g, r, followed by the largest of them.
 */
using System;

internal sealed class ArgbToCmykConverter : PixelConverterBase
{
    public ArgbToCmykConverter() : base()
    {
    }

    protected override void ConvertArgbRowToCmyk(byte[] pixels, int index, int bitOffset, int width, int height, byte[] convertedPixels, int convertedIndex, int convertedStride)
    {
        double minimum;

        for (int row = 0; row < height; row++)
        {
            int srcIndex = index + _srcStride * row;
            int ci = row * convertedStride + convertedIndex;

            for (int x = 0, xIndex = srcIndex; x < width; x++)
            {
                byte r = pixels[xIndex++];
                byte g = pixels[xIndex++];
                byte b = pixels[xIndex++];
                // _srcPixelSize counts bits, so this skips any bytes after the three colour bytes:
                // one for 32-bit pixels, none for 24-bit.
                xIndex += (_srcPixelSize - 24) / 8;

                // All-zero input makes minimum 1, and the divisions below would then be 0/0; this
                // branch writes four zeros instead.
                if (r == 0 && g == 0 && b == 0)
                {
                    convertedPixels[ci++] = 0;
                    convertedPixels[ci++] = 0;
                    convertedPixels[ci++] = 0;
                    convertedPixels[ci++] = 0;
                }
                else if (r == 255 && g == 255 && b == 255)
                {
                    convertedPixels[ci++] = 255;
                    convertedPixels[ci++] = 255;
                    convertedPixels[ci++] = 255;
                    convertedPixels[ci++] = 255;
                }
                else
                {
                    double c = 1.0 - r / 255.0;
                    double m = 1.0 - g / 255.0;
                    double y = 1.0 - b / 255.0;

                    minimum = Math.Min(Math.Min(Math.Min(1, y), m), c);

                    y = (y - minimum) / (1 - minimum);
                    m = (m - minimum) / (1 - minimum);
                    c = (c - minimum) / (1 - minimum);

                    // (1 - y')(1 - minimum) reduces to 1 - y, which is b/255, so this byte is b
                    // (the cast truncates) and the next two are g and r. Example r=100, g=150,
                    // b=200: minimum is about 0.216, and the output is about 200, 150, 100, 200.
                    convertedPixels[ci++] = (byte)Math.Max(0.0, Math.Min(255.0, 255.0 * (1 - y) * (1 - minimum)));
                    convertedPixels[ci++] = (byte)Math.Max(0.0, Math.Min(255.0, 255.0 * (1 - m) * (1 - minimum)));
                    convertedPixels[ci++] = (byte)Math.Max(0.0, Math.Min(255.0, 255.0 * (1 - c) * (1 - minimum)));
                    convertedPixels[ci++] = (byte)Math.Max(0.0, Math.Min(255.0, 255.0 * (1 - minimum)));
                }
            }
        }
    }
}

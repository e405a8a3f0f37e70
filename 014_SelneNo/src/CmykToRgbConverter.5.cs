using System;
internal sealed class CmykToRgbConverter : PixelConverter
{
    /// <summary>
    /// Initializes a new instance of the <see cref="CmykToRgbConverter" /> class.
    /// </summary>
    public CmykToRgbConverter()
    {
    }
    /// <summary>
    /// Converts CMYK32 -> RGB24.
    /// </summary>
    /// <param name="source">Source bytes array.</param>
    /// <param name="sourceIndex">Start index in source bytes array.</param>
    /// <param name="width">Width of region to convert in pixels.</param>
    /// <param name="height">Height of region to convert in pixels.</param>
    /// <param name="sourceStride">Number of bytes from start of one line to start of another in source array.</param>
    /// <param name="destStride">Number of bytes from start of one line to start of another in destination array.</param>
    /// <param name="dest">Destination array.</param>
    /// <param name="destIndex">Start index in destination bytes array.</param>
    protected override void ConvertCmykToRgb(byte[] source, int sourceIndex, int sourceStride, int width, int height, byte[] dest, int destIndex, int destStride)
    {
        // The source row start advances by sourceStride each row, while the destination start is
        // recomputed from y. Both skip any row padding.
        int ySourceIndex = sourceIndex;
        for(int y = 0; y < height; y++)
        {
            int yDestIndex = y * destStride + destIndex;
            int xSourceIndex = ySourceIndex;
            // Each pixel reads four bytes stored inverted (byte 255 gives a component of 0) and
            // writes three bytes in blue, green, red order.
            for(int x = 0; x < width; x++)
            {
                /*
                The formulas given to convert from RGB to CMYK and CMYK to RGB:
                K = 1 - max(R, G, B)
                C = (1 - R - K) / (1 - K)
                M = (1 - G - K) / (1 - K)
                Y = (1 - B - K) / (1 - K)
                R = 1 - min(1, C * (1 - K) + K)
                G = 1 - min(1, M * (1 - K) + K)
                B = 1 - min(1, Y * (1 - K) + K)
                */
                double cyan = 1.0 - source[xSourceIndex++] / 255.0;
                double magenta = 1.0 - source[xSourceIndex++] / 255.0;
                double yellow = 1.0 - source[xSourceIndex++] / 255.0;
                double black = 1.0 - source[xSourceIndex++] / 255.0;
                // With the inversion this equals sourceY * sourceK / 255, so bytes 255 and 128
                // give 128. The cast truncates, and the clamp keeps the value in 0..255.
                dest[yDestIndex++] = (byte)Math.Max(0, Math.Min(255, 255 * (1 - yellow) * (1 - black)));
                dest[yDestIndex++] = (byte)Math.Max(0, Math.Min(255, 255 * (1 - magenta) * (1 - black)));
                dest[yDestIndex++] = (byte)Math.Max(0, Math.Min(255, 255 * (1 - cyan) * (1 - black)));
            }
            ySourceIndex += sourceStride;
        }
    }
}

using System;

/// <summary>
/// Converts CMYK pixels into grayscale pixels.
/// </summary>
internal sealed class CmykToGrayConverter : PixelConverter
{
    /// <summary>
    /// Initializes a new instance of the <see cref="CmykToGrayConverter"/> class.
    /// </summary>
    public CmykToGrayConverter()
    {
    }

    /// <summary>
    /// Performs transformation of the source pixel colors into the target colors.
    /// </summary>
    /// <param name="source">The source colors.</param>
    /// <param name="sourceOffset">The source offset.</param>
    /// <param name="sourceStride">The source stride.</param>
    /// <param name="width">The width.</param>
    /// <param name="height">The height.</param>
    /// <param name="result">The result.</param>
    /// <param name="resultOffset">The result offset.</param>
    /// <param name="resultStride">The result stride.</param>
    protected override void ConvertPixels(
        byte[] source,
        int sourceOffset,
        int sourceStride,
        int width,
        int height,
        byte[] result,
        int resultOffset,
        int resultStride)
    {
        int srcRowPointer;
        int dstRowPointer;
        int rowGrayPixel;

        for (int row = 0; row < height; row++)
        {
            // Each row starts from its stride, so any padding past the 4 source bytes or 1 result
            // byte per pixel is skipped.
            srcRowPointer = sourceOffset + sourceStride * row;
            dstRowPointer = row * resultStride + resultOffset;
            rowGrayPixel = srcRowPointer;
            for (int column = 0; column < width; column++)
            {
                // Each byte is stored inverted: 255 means no ink. Since 1 - cyan undoes that, R
                // works out to cyanByte * blackByte / 255; for example 128 and 255 give 128.
                double cyan = 1 - source[rowGrayPixel++] / 255.0;
                double magenta = 1 - source[rowGrayPixel++] / 255.0;
                double yellow = 1 - source[rowGrayPixel++] / 255.0;
                double black = 1 - source[rowGrayPixel++] / 255.0;
                // Convert CMYK to RGB
                double R = Math.Max(0, Math.Min(255, 255 * (1 - cyan) * (1 - black)));
                double G = Math.Max(0, Math.Min(255, 255 * (1 - magenta) * (1 - black)));
                double B = Math.Max(0, Math.Min(255, 255 * (1 - yellow) * (1 - black)));

                // The weights add up to 1, so the sum stays within 0..255. The cast truncates the
                // fraction.
                result[dstRowPointer++] = (byte)((0.2126 * R) + (0.7152 * G) + (0.0722 * B));
            }
        }
    }
}

using System;

/// <summary>
/// The CMYK to RGB converter realisation.
/// </summary>
internal sealed class CmykToRgbConverter6 : PixelRowWriter
{
    /// <summary>
    /// Converts bytes array from CMYK to RGB, writing the channels in blue, green, red order.
    /// </summary>
    /// <param name="data">The array with data to convert.</param>
    /// <param name="off">The initial offset of data array.</param>
    /// <param name="iterations">The data array count to process.</param>
    /// <param name="width">The count of pixels in row.</param>
    /// <param name="height">The count of rows.</param>
    /// <param name="outData">The destination array.</param>
    /// <param name="outOff">The destination array offset.</param>
    /// <param name="stride">The row stride (elements count for single row in <c>outData</c> array).</param>
    protected override void ConvertRows7(byte[] data, int off, int iterations, int width, int height, byte[] outData, int outOff, int stride)
    {
        int x = off;
        for (int r = 0; r < height; r++)
        {
            int element = r * stride + outOff;
            int withinList = x;
            for (int i = 0; i < width; i++)
            {
                // The source bytes are read in the order k, b, g, r1, and r1 acts as the black
                // multiplier.
                double k = 1 - (data[withinList++] / 255.0);
                double b = 1 - (data[withinList++] / 255.0);
                double g = 1 - (data[withinList++] / 255.0);
                double r1 = 1 - (data[withinList++] / 255.0);
                // Outputs are written as g, b, k, each multiplied by (1 - r1) and clamped to
                // 0..255.
                outData[element++] = (byte)Math.Max(0, Math.Min(255, 255 * (1 - g) * (1 - r1)));
                outData[element++] = (byte)Math.Max(0, Math.Min(255, 255 * (1 - b) * (1 - r1)));
                outData[element++] = (byte)Math.Max(0, Math.Min(255, 255 * (1 - k) * (1 - r1)));
            }

            // The source rows advance by TargetStride, independently of the output stride.
            x += TargetStride;
        }
    }
}

/// <summary>
/// Provides methods for processing 16bpp bitmaps with a green component of 5 or 6 bits.
/// </summary>
internal sealed class Rgb16PixelDecoder : PixelTransformBase
{
    /// <summary>
    /// Converts 16bpp555 image to 24bpp.
    /// </summary>
    /// <param name="srcBuffer">The source buffer.</param>
    /// <param name="srcStart">The source start.</param>
    /// <param name="rows">The rows.</param>
    /// <param name="cols">The cols.</param>
    /// <param name="dim">The number of lines to convert.</param>
    /// <param name="dstBuffer">The destination buffer.</param>
    /// <param name="dstStart">The destination start.</param>
    /// <param name="dstStride">The destination stride.</param>
    protected override void TransformStandard(byte[] srcBuffer, int srcStart, int rows, int cols, int dim, byte[] dstBuffer, int dstStart, int dstStride)
    {
        for (int y = 0; y < dim; y++)
        {
            int colValue;
            int start = srcStart + SourceStride * y;
            int loc = y * dstStride + dstStart;
            for (int i = 0; i < cols; i++)
            {
                int code = i * 2;
                // Each pixel is two bytes in little-endian order.
                colValue = (srcBuffer[start + code]) | ((srcBuffer[start + code + 1]) << 8);
                // The factor is 255/31, so a 5-bit value of 31 gives 255 and 0 gives 0; adding 0.5
                // rounds to the nearest value.
                byte r = (byte)(8.225806451612904d * ((colValue & 0x7c00) >> 10) + 0.5);
                byte g = (byte)(8.225806451612904d * ((colValue & 0x3e0) >> 5) + 0.5);
                byte b = (byte)(8.225806451612904d * (colValue & 0x1f) + 0.5);
                // The output is written as blue, green, red.
                dstBuffer[loc++] = b;
                dstBuffer[loc++] = g;
                dstBuffer[loc++] = r;
            }
        }
    }

    /// <summary>
    /// Converts 16bpp565 image to 24bpp.
    /// </summary>
    /// <param name="srcBuffer">The source buffer.</param>
    /// <param name="srcStart">The source start.</param>
    /// <param name="rows">The rows.</param>
    /// <param name="cols">The cols.</param>
    /// <param name="dim">The number of lines to convert.</param>
    /// <param name="dstBuffer">The destination buffer.</param>
    /// <param name="dstStart">The destination start.</param>
    /// <param name="dstStride">The destination stride.</param>
    protected override void TransformRgb565(byte[] srcBuffer, int srcStart, int rows, int cols, int dim, byte[] dstBuffer, int dstStart, int dstStride)
    {
        for (int y = 0; y < dim; y++)
        {
            int colValue;
            int start = srcStart + SourceStride * y;
            int loc = y * dstStride + dstStart;
            for (int i = 0; i < cols; i++)
            {
                int code = i * 2;
                colValue = (srcBuffer[start + code]) | ((srcBuffer[start + code + 1]) << 8);
                // Red takes the top 5 bits, 31 at most, so the 255/31 scale maps it to 0 to 255.
                byte r = (byte)(8.225806451612904d * ((colValue & 0xf800) >> 11) + 0.5);
                // Green here has 6 bits, 63 at most, so the 255/63 scale maps it to 0 to 255
                // before the cast to byte.
                byte g = (byte)(4.0476190476190474d * ((colValue & 0x7e0) >> 5) + 0.5);
                byte b = (byte)(8.225806451612904d * (colValue & 0x1f) + 0.5);
                dstBuffer[loc++] = b;
                dstBuffer[loc++] = g;
                dstBuffer[loc++] = r;
            }
        }
    }
}

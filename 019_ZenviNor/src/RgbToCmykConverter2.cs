using System;

/// <summary>
/// The rgb to cmyk converter realisation.
/// </summary>
internal sealed class RgbToCmykConverter2 : PixelFormatConverter
{
    /// <summary>
    /// Converts bytes array from RGB to CMYK.
    /// </summary>
    /// <param name="data">The array with data to convert.</param>
    /// <param name="off">The initial offset of data array.</param>
    /// <param name="count">The data array count to process.</param>
    /// <param name="pixElemInRow">The count of pixels in row.</param>
    /// <param name="rows">The count of rows.</param>
    /// <param name="outData">The destination array.</param>
    /// <param name="outOff">The destination array offset.</param>
    /// <param name="rstride">The row stride (elements count for single row in <c>outData</c> array).</param>
    protected override void ConvertRows(byte[] data, int off, int count, int pixElemInRow, int rows, byte[] outData, int outOff, int rstride)
    {
        double k;
        for (int y = 0; y < rows; y++)
        {
            double var;
            double V;
            double K;
            // The source rows advance by DestStride, while the output rows advance by rstride.
            int o_index = off + DestStride * y;
            int index = y * rstride + outOff;
            int source = o_index;
            for (int i = 0; i < pixElemInRow; i++)
            {
                byte w, x, dest;
                w = data[source++];
                x = data[source++];
                dest = data[source++];
                // Any bytes beyond 24 bits, such as alpha in a 32-bit pixel, are skipped.
                source += (DestBitsPerPixel - 24) / 8;

                // Pure black and pure white are written directly; white would make 1 - k zero.
                if (w == 0 && x == 0 && dest == 0)
                {
                    outData[index++] = 0;
                    outData[index++] = 0;
                    outData[index++] = 0;
                    outData[index++] = 0;
                    continue;
                }

                if (w == 255 && x == 255 && dest == 255)
                {
                    outData[index++] = 255;
                    outData[index++] = 255;
                    outData[index++] = 255;
                    outData[index++] = 255;
                    continue;
                }

                V = 1 - (w / 255.0);
                K = 1 - (x / 255.0);
                var = 1 - (dest / 255.0);
                // k is the smallest of the three inverted channels, capped at 1.
                k = Math.Min(Math.Min(Math.Min(1.0, var), K), V);
                var -= k;
                var /= 1 - k;
                K -= k;
                K /= 1 - k;
                V -= k;
                V /= 1 - k;

                // The first channel comes from the third source byte, so the byte order is
                // reversed on output; each value is clamped to 0..255.
                byte r = (byte)Math.Max(0, Math.Min(255, 255 * (1 - var) * (1 - k)));
                byte g = (byte)Math.Max(0, Math.Min(255, 255 * (1 - K) * (1 - k)));
                byte b = (byte)Math.Max(0, Math.Min(255, 255 * (1 - V) * (1 - k)));
                byte a = (byte)Math.Max(0, Math.Min(255, 255 * (1 - k)));
                outData[index++] = r;
                outData[index++] = g;
                outData[index++] = b;
                outData[index++] = a;
            }
        }
    }
}

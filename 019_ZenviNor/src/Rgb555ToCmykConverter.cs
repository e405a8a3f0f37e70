using System;

/// <summary>
/// The 16-bit RGB (5-5-5) to CMYK converter realisation.
/// </summary>
internal sealed class Rgb555ToCmykConverter : PixelFormatConverter
{
    /// <summary>
    /// Converts bytes array from 16-bit RGB (5 bits per channel) to CMYK.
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
        // 255 / 31 ≈ 8.2258, so a 5-bit channel of 31 scales to 255 and 16 scales to about 132
        // after rounding.
        const double Factor = 8.225806451612904;
        for (int row = 0; row < rows; row++)
        {
            int source = off + DestStride * row;
            int index = row * rstride + outOff;
            int pos = 0;
            for (int i = 0; i < pixElemInRow; pos += 2, i++)
            {
                // Pixels are little-endian 16-bit words: the low byte comes first, then the high
                // byte is shifted up by 8.
                int pixel = data[source + pos] | data[source + pos + 1] << 8;
                // Bits 10-14 hold red, 5-9 green and 0-4 blue; the top bit is ignored.
                byte red = (byte)(Factor * ((pixel & 0x7C00) >> 10) + 0.5);
                byte green = (byte)(Factor * ((pixel & 0x03E0) >> 5) + 0.5);
                byte blue = (byte)(Factor * (pixel & 0x001F) + 0.5);
                // All black and all white are written directly; white would otherwise make k equal
                // 1 and divide by zero.
                if (blue == 0 && green == 0 && red == 0)
                {
                    outData[index++] = 0;
                    outData[index++] = 0;
                    outData[index++] = 0;
                    outData[index++] = 0;
                    continue;
                }

                if (blue == 255 && green == 255 && red == 255)
                {
                    outData[index++] = 255;
                    outData[index++] = 255;
                    outData[index++] = 255;
                    outData[index++] = 255;
                    continue;
                }

                double b = 1 - (blue / 255.0);
                double g = 1 - (green / 255.0);
                double r = 1 - (red / 255.0);
                // The Min with 1.0 keeps k at or below 1; the white case above guarantees 1 - k is
                // non-zero here.
                double k = Math.Min(Math.Min(Math.Min(1.0, r), g), b);
                r = (r - k) / (1 - k);
                g = (g - k) / (1 - k);
                b = (b - k) / (1 - k);
                // Each output byte is the inverted ink amount, clamped to 0..255, so white gives
                // 255 in every channel.
                outData[index++] = (byte)Math.Max(0, Math.Min(255, 255 * (1 - r) * (1 - k)));
                outData[index++] = (byte)Math.Max(0, Math.Min(255, 255 * (1 - g) * (1 - k)));
                outData[index++] = (byte)Math.Max(0, Math.Min(255, 255 * (1 - b) * (1 - k)));
                outData[index++] = (byte)Math.Max(0, Math.Min(255, 255 * (1 - k)));
            }
        }
    }
}

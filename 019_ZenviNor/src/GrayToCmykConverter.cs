using System;

/// <summary>
/// The gray to CMYK converter realisation.
/// </summary>
internal sealed class GrayToCmykConverter : PixelRowWriter
{
    /// <summary>
    /// Converts bytes array from gray values to CMYK.
    /// </summary>
    /// <param name="data">The array with data to convert.</param>
    /// <param name="off">The initial offset of data array.</param>
    /// <param name="count">The data array count to process.</param>
    /// <param name="pixElemInRow">The count of pixels in row.</param>
    /// <param name="rows">The count of rows.</param>
    /// <param name="outData">The destination array.</param>
    /// <param name="outOff">The destination array offset.</param>
    /// <param name="rstride">The row stride (elements count for single row in <c>outData</c> array).</param>
    protected override void ConvertRows6(byte[] data, int off, int count, int pixElemInRow, int rows, byte[] outData, int outOff, int rstride)
    {
        int index;
        double b;
        int o_index;
        double m;
        for (int i = 0; i < rows; i++)
        {
            double r;
            double g;
            o_index = off + TargetStride * i;
            index = i * rstride + outOff;
            for (int o = 0; o < pixElemInRow; o++)
            {
                int element = o + o_index;
                byte bv = data[element];
                r = 1.0 - bv / 255.0;
                g = 1.0 - bv / 255.0;
                b = 1.0 - bv / 255.0;
                // All three values equal the inverted gray level, so m is simply 1 - bv / 255.
                m = Math.Min(Math.Min(Math.Min(1.0, g), b), r);
                // When m is 1 the divisor below would be zero, so the other channels are set to 0.
                if (Math.Abs(m - 1.0) < 0.001)
                {
                    double fk = 0.0;
                    r = fk;
                    b = fk;
                    g = fk;
                }
                else
                {
                    // For gray input this always gives 0, so only the fourth channel carries the
                    // level.
                    g = (g - m) / (1.0 - m);
                    b = (b - m) / (1.0 - m);
                    r = (r - m) / (1.0 - m);
                }

                outData[index++] = (byte)Math.Max(0, Math.Min(255, 255 * g));
                outData[index++] = (byte)Math.Max(0, Math.Min(255, 255 * b));
                outData[index++] = (byte)Math.Max(0, Math.Min(255, 255 * r));
                // The fourth channel is the inverted gray value, the black amount.
                outData[index++] = (byte)Math.Max(0, Math.Min(255, 255 * m));
            }
        }
    }
}

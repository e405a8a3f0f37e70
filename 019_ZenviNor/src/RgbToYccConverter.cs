/// <summary>
/// The rgb to YCbCr converter.
/// </summary>
internal sealed partial class RgbToYccConverter : PixelFormatConverter
{
    /// <summary>
    /// Initializes internal caches.
    /// </summary>
    protected override void OnInitialized()
    {
        // Eight tables of 256 entries each, 8 × 256 = 2048, indexed by channel value plus table
        // number × 256.
        cngs = new int[2048];
        for (int i = 0; i <= (1 << 8) - 1; i++)
        {
            cngs[i] = ToFixedPoint(0.299) * i;
            cngs[i + (1 << 8)] = ToFixedPoint(0.587) * i;
            // The 128 × 256 term adds a rounding half before the later right shift by 16.
            cngs[i + (2 << 8)] = ToFixedPoint(0.114) * i + 128 * 256;
            cngs[i + (3 << 8)] = -ToFixedPoint(0.16874) * i;
            cngs[i + (4 << 8)] = -ToFixedPoint(0.33126) * i;
            // This table serves as the blue term of Cb and the red term of Cr; its constant adds
            // the 128 chroma offset in 16.16 form, less one.
            cngs[i + (5 << 8)] = ToFixedPoint(0.5) * i + 128 * 256 * 256 + 128 * 256 - 1;
            cngs[i + (6 << 8)] = -ToFixedPoint(0.41869) * i;
            cngs[i + (7 << 8)] = -ToFixedPoint(0.08131) * i;
        }
    }

    /// <summary>
    /// Converts bytes array from RGB to YCbCr.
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
        int temp;
        for (int y = 0; y < rows; y++)
        {
            int o_index = off + DestStride * y;
            int index = y * rstride + outOff;
            temp = index;
            int k = o_index;
            for (int i = 0; i < pixElemInRow; i++)
            {
                byte fst = data[k++]; // r
                byte snd = data[k++]; // g
                byte thrd = data[k++]; // b
                // Summing three 16.16 products and shifting right by 16 gives the whole Y value.
                outData[temp++] = (byte)((cngs[fst] + cngs[snd + (1 << 8)] + cngs[thrd + (2 << 8)]) >> 16);
                outData[temp++] = (byte)((cngs[fst + (3 << 8)] + cngs[snd + (4 << 8)] + cngs[thrd + (5 << 8)]) >> 16);
                outData[temp++] = (byte)((cngs[fst + (5 << 8)] + cngs[snd + (6 << 8)] + cngs[thrd + (7 << 8)]) >> 16);
            }
        }
    }

    /// <summary>
    /// Calculates the 16.16 fixed point value for specified floating point value.
    /// </summary>
    /// <param name="value">The value to convert.</param>
    /// <returns>Returns int result.</returns>
    private static int ToFixedPoint(double value)
    {
        // Adding 0.5 rounds to nearest before truncation; for example, 0.299 gives 19595.
        double c = value * (1 << 16) + 0.5;
        int result = (int)(c);
        return result;
    }
}

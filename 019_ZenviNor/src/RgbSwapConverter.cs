sealed class RgbSwapConverter : PixelFormatConverter
{
    /// <summary>
    /// Converts bytes array from RGB to BGR.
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
        int temp = default(int);
        for (int y = 0; y < rows; y++)
        {
            // The source rows advance by DestStride, while the output rows advance by rstride.
            int o_index = off + DestStride * y;
            int index = y * rstride + outOff;
            temp = index;

            int k = o_index;
            // Three bytes are read and written per pixel, so any source padding beyond 3 bytes per
            // pixel is not skipped.
            for (int i = 0; i < pixElemInRow; i++)
            {
                byte r = data[k++];
                byte g = data[k++];
                byte b = data[k++];
                outData[temp++] = b;
                outData[temp++] = g;
                outData[temp++] = r;
            }
        }
    }
}

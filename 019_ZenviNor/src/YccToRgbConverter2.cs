using System;

/// <summary>
/// The YCbCr to inverted RGB converter.
/// </summary>
internal sealed class YccToRgbConverter2 : PixelRowWriter
{
    /// <summary>
    /// Converts bytes array from YCbCr to inverted RGB, copying the fourth byte of each pixel.
    /// </summary>
    /// <param name="data">The array with data to convert.</param>
    /// <param name="off">The initial offset of data array.</param>
    /// <param name="count">The data array count to process.</param>
    /// <param name="pixElemInRow">The count of pixels in row.</param>
    /// <param name="rows">The count of rows.</param>
    /// <param name="outData">The destination array.</param>
    /// <param name="outOff">The destination array offset.</param>
    /// <param name="rstride">The row stride (elements count for single row in <c>outData</c> array).</param>
    protected override void ConvertRows5(byte[] data, int off, int count, int pixElemInRow, int rows, byte[] outData, int outOff, int rstride)
    {
        int temp = default(int);
        for (int y = 0; y < rows; y++)
        {
            // Each source pixel is four bytes: three YCbCr bytes and one extra byte that is copied
            // unchanged.
            int offset = off + TargetStride * y;
            int index = y * rstride + outOff;
            temp = index;
            int position = offset;
            for (int i = 0; i < pixElemInRow; i++)
            {
                byte fst = data[position++];
                byte snd = data[position++];
                byte trd = data[position++];
                byte fourth = data[position++];
                // 179.456 is 1.402 × 128, so Cr is centred at 128; the result is subtracted from
                // 255 to invert it.
                outData[temp++] = (byte)Math.Max(0,
                    Math.Min(255, 255 - (fst + 1.402 * trd - 179.456)));
                outData[temp++] = (byte)Math.Max(0,
                    Math.Min(255, 255 - (fst - 0.34414 * snd - 0.71414 * trd + 135.45984)));
                outData[temp++] = (byte)Math.Max(0,
                    Math.Min(255, 255 - (fst + 1.7718 * snd - 226.816)));
                outData[temp++] = fourth;
            }
        }
    }
}

/*
 * Reads one four-byte float per source pixel and writes four destination bytes: the same grey
 * value three times, then an alpha byte.
 */
using System;

/// <summary>
/// Converts float samples into grey and alpha bytes.
/// </summary>
internal sealed class FloatToGrayAlphaEncoder : RowConverterBase
{
    protected override void EncodeRow(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        for (int row = 0; row < height; row++)
        {
            int rowStart = sourceOffset + sourceStride * row;
            int target = row * destinationStride + destinationOffset;
            for (int x = 0; x < width; x++)
            {
                // The floats are contiguous, four bytes each, and are read in machine byte order.
                int position = x * 4 + rowStart;
                double value = BitConverter.ToSingle(source, position) / 255d;
                // Alpha is the sample divided by 255 and capped at 1; e.g. a sample of 127.5 gives
                // alpha 0.5, stored as 127, and because value equals alpha whenever it is below 1,
                // the grey bytes come out 0.
                double alpha = Math.Min(1d, value);
                if (Math.Abs(alpha - 1d) < 0.001)
                {
                    value = 0d;
                }
                else
                {
                    value = (value - alpha) / (1d - alpha);
                }

                byte gray = (byte)Math.Max(0d, Math.Min(255d, 255d * value));
                destination[target++] = gray;
                destination[target++] = gray;
                destination[target++] = gray;
                destination[target++] = (byte)Math.Max(0d, Math.Min(255d, 255d * alpha));
            }
        }
    }
}

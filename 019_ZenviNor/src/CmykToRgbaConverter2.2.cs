/*
 * Expands one byte per source pixel into four output bytes. Each byte is treated as a gray level
 * whose inverse becomes the C, M and Y values, and black is then pulled out of them.
 */
#pragma warning disable
using System;


/// <summary>
/// Converts single-channel rows to four CMYK channels.
/// </summary>
internal sealed class CmykToRgbaConverter2 : PixelConverterBase
{
    public CmykToRgbaConverter2()
    {
    }

    /// <summary>
    /// Uses one inverted gray byte for C, M and Y, so black is 255 minus that byte and the other
    /// three are normally zero after removal.
    /// </summary>
    protected override void ConvertRows(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        for (int y = 0; y < height; y++)
        {
            int rowOffset = sourceOffset + SourceStride * y;
            int destinationIndex = y * destinationStride + destinationOffset;
            for (int x = 0; x < width; x++)
            {
                // Rows advance by SourceStride but pixels advance by one byte, so the source holds
                // a single 8-bit channel.
                byte value = source[x + rowOffset];
                double yellow = 1d - value / 255d;
                double cyan = 1d - value / 255d;
                double magenta = 1d - value / 255d;
                // All three inverted values are equal, so black equals each of them and the later
                // subtraction leaves C, M and Y at or near zero. A source byte of 255 gives black
                // 0, and a byte of 0 gives black 1.
                double black = Math.Min(Math.Min(Math.Min(1d, cyan), magenta), yellow);
                // Only a source byte of 0 reaches this branch, because black is within 0.001 of 1
                // only when the byte is below 0.255. Taking this branch keeps the division below
                // from dividing by zero.
                if (Math.Abs(black - 1d) < 0.001)
                {
                    yellow = 0d;
                    magenta = 0d;
                    cyan = 0d;
                }
                else
                {
                    cyan = (cyan - black) / (1d - black);
                    magenta = (magenta - black) / (1d - black);
                    yellow = (yellow - black) / (1d - black);
                }

                // Each value is clamped to 0..255 before the truncating cast, and the output order
                // is C, M, Y, K.
                destination[destinationIndex++] = (byte)Math.Max(0d, Math.Min(255d, 255d * cyan));
                destination[destinationIndex++] = (byte)Math.Max(0d, Math.Min(255d, 255d * magenta));
                destination[destinationIndex++] = (byte)Math.Max(0d, Math.Min(255d, 255d * yellow));
                destination[destinationIndex++] = (byte)Math.Max(0d, Math.Min(255d, 255d * black));
            }
        }
    }
}

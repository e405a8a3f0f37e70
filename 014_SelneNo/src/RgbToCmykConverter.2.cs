/*
 * Converts rows of 4-byte pixels, read as red, green, blue with the fourth byte skipped, into
 * 4-byte cyan, magenta, yellow and black values scaled to 0..255.
 */
using System;

internal sealed class RgbToCmykConverter : PixelConverter2
{
    public RgbToCmykConverter() : base()
    {
    }

    protected override void ConvertRows(byte[] source, int sourceOffset, int sourceBitOffset, int width, int rows, byte[] destination, int destinationOffset, int destinationStride)
    {
        int destinationIndex, sourceIndex;
        double black;
        for (int row = 0; row < rows; row++)
        {
            int rowStart = sourceOffset + sourceStride * row;
            destinationIndex = row * destinationStride + destinationOffset;
            sourceIndex = rowStart;
            double cyan, magenta, yellow;
            for (int column = 0; column < width; column++)
            {
                byte red = source[sourceIndex++];
                byte green = source[sourceIndex++];
                byte blue = source[sourceIndex++];
                sourceIndex++;
                cyan = 1 - red / 255.0;
                magenta = 1 - green / 255.0;
                yellow = 1 - blue / 255.0;
                // Black is the smallest ink, equal to 1 minus the largest channel over 255; red
                // 255, green 0, blue 0 gives black 0 and output 0, 255, 255, 0.
                black = Math.Min(Math.Min(Math.Min(1, cyan), magenta), yellow);
                // Avoids dividing by a 1 - black near zero; with 8-bit input only red, green and
                // blue all 0 reach this branch, since one step up gives black 1 - 1/255.
                if (Math.Abs(black - 1.0) < 0.001)
                {
                    double zero = 0;
                    yellow = zero;
                    magenta = zero;
                    cyan = zero;
                }
                else
                {
                    cyan = (cyan - black) / (1 - black);
                    magenta = (magenta - black) / (1 - black);
                    yellow = (yellow - black) / (1 - black);
                }
                // Clamping before the cast keeps rounding error from wrapping a value.
                destination[destinationIndex++] = (byte) Math.Max(0, Math.Min(255, 255 * cyan));
                destination[destinationIndex++] = (byte) Math.Max(0, Math.Min(255, 255 * magenta));
                destination[destinationIndex++] = (byte) Math.Max(0, Math.Min(255, 255 * yellow));
                destination[destinationIndex++] = (byte) Math.Max(0, Math.Min(255, 255 * black));
            }
        }
    }
}

/*
 * Converts rows of 1-byte grey pixels into 4-byte pixels with three colour components and a black
 * value. Source rows are bdda bytes apart and destination rows destinationStride bytes apart.
 */
using System;

internal sealed class GrayToCmykConverter : FloatConverterBase
{
    public GrayToCmykConverter()
    {
    }

    protected override void ConvertRows(
      byte[] source,
      int sourceOffset,
      int startBit,
      int width,
      int height,
      byte[] destination,
      int destinationOffset,
      int destinationStride)
    {
        for (int row = 0; row < height; ++row)
        {
            int rowStart = sourceOffset + this.bdda * row;
            int destinationIndex = row * destinationStride + destinationOffset;
            for (int column = 0; column < width; ++column)
            {
                int sourceIndex = column + rowStart;
                int gray = (int) source[sourceIndex];
                // Each of the three values is 1 - gray/255, so gray 51 gives 0.8.
                double first = 1.0 - (double) gray / (double) byte.MaxValue;
                double second = 1.0 - (double) gray / (double) byte.MaxValue;
                double third = 1.0 - (double) gray / (double) byte.MaxValue;
                // All three values equal 1 - gray/255, so black is the same value.
                double black = Math.Min(Math.Min(Math.Min(1.0, second), third), first);
                // This branch covers gray 0, where black is 1 and 1 - black would be zero in the
                // divisions below. Gray 1 already gives 0.996 and takes the other branch.
                if (Math.Abs(black - 1.0) < 0.001)
                {
                    double zero = 0.0;
                    first = zero;
                    third = zero;
                    second = zero;
                }
                else
                {
                    // For gray 51, black is 0.8, so each component is (0.8 - 0.8)/0.2 = 0.
                    second = (second - black) / (1.0 - black);
                    third = (third - black) / (1.0 - black);
                    first = (first - black) / (1.0 - black);
                }
                // Components always come out 0, so only the black channel carries the grey value.
                destination[destinationIndex++] = (byte) Math.Max(0.0, Math.Min((double) byte.MaxValue, (double) byte.MaxValue * second));
                destination[destinationIndex++] = (byte) Math.Max(0.0, Math.Min((double) byte.MaxValue, (double) byte.MaxValue * third));
                destination[destinationIndex++] = (byte) Math.Max(0.0, Math.Min((double) byte.MaxValue, (double) byte.MaxValue * first));
                // Gray 51 writes 0, 0, 0 and 255 * 0.8 = 204. Gray 0 writes 0, 0, 0, 255, and gray
                // 255 writes four zeros.
                destination[destinationIndex++] = (byte) Math.Max(0.0, Math.Min((double) byte.MaxValue, (double) byte.MaxValue * black));
            }
        }
    }
}

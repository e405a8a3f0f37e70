using System;

/// <summary>
/// Jpeg CMYK Exporter
/// </summary>
internal sealed class RgbToCmykConverter : PixelRowConverter3
{
    /// <summary>
    /// Each source pixel is a single byte, inverted into C, M and Y alike.
    /// </summary>
    protected override void ConvertToCmyk(byte[] sourceArgbs, int sourceIndex, int sourceStride, int pixelsPerLine, int linesPerBlock, byte[] destinationArgbs, int destinationIndex, int destinationStride)
    {
        int destinationOffset;
        double K;
        for (int y = 0; y < linesPerBlock; y++)
        {
            int sourceOffset = sourceIndex + TargetStride * y;
            destinationOffset = y * destinationStride + destinationIndex;
            for (int x = 0; x < pixelsPerLine; x++)
            {
                int index = x + sourceOffset;
                var v = sourceArgbs[index];
                double C = 1 - v / (double)255;
                double M = 1 - v / (double)255;
                double Y = 1 - v / (double)255;
                // With C, M and Y equal, K takes that same value and all three become 0, so a
                // source byte v gives 0, 0, 0, about 255 - v. A value of 0 takes the near-black
                // branch with the same result.
                K = Math.Min((Math.Min((Math.Min(1, M)), Y)), C);
                if (Math.Abs(K - 1) < 0.001)
                {
                    Y = M = C = 0;
                }
                else
                {
                    M = (M - K) / (1 - K);
                    Y = (Y - K) / (1 - K);
                    C = (C - K) / (1 - K);
                }
                // Written in M, Y, C, K order.
                destinationArgbs[destinationOffset++] = (byte)Math.Max(0, Math.Min(255, (255 * M)));
                destinationArgbs[destinationOffset++] = (byte)Math.Max(0, Math.Min(255, (255 * Y)));
                destinationArgbs[destinationOffset++] = (byte)Math.Max(0, Math.Min(255, (255 * C)));
                destinationArgbs[destinationOffset++] = (byte)Math.Max(0, Math.Min(255, (255 * K)));
            }
        }
    }
}

using System;

/// <summary>
/// Reads one byte per pixel and uses it for all three channels, so grey g gives C = M = Y = 0 and K
/// = 1 - g/255. Output order is M, Y, C, K.
/// </summary>
internal sealed class RgbToCmykConverter : PixelFormatConverter
{
    protected override void ConvertPixels(byte[] source, int sourceIdx, int left, int rectWidth, int rectHeight, byte[] destination, int destinationRow, int fullStride)
    {
        int dest;
        double c, m, y, k;
        for (int sourceY = 0; sourceY < rectHeight; sourceY++)
        {
            int srcIdx = sourceIdx + this.DestStride * sourceY;

            int destinationRowIdx = sourceY * fullStride + destinationRow;
            dest = destinationRowIdx;
            for (int sourceX = 0; sourceX < rectWidth; sourceX++)
            {
                // get color
                int colorIndex = sourceX + srcIdx;
                byte sourceColor = source[colorIndex];
                c = 1d - sourceColor / 255d;
                m = 1d - sourceColor / 255d;
                y = 1d - sourceColor / 255d;
                k = Math.Min(Math.Min(Math.Min(1, m), y), c);
                // When K is near 1 the other channels are set to 0, which avoids dividing by 1 - K
                // close to zero.
                if (Math.Abs(k - 1) < 0.001)
                {
                    y = m = c = 0;
                }
                else
                {
                    m = (m - k) / (1 - k);
                    y = (y - k) / (1 - k);
                    c = (c - k) / (1 - k);
                }

                // For an input byte of 128, K is about 0.498, so output is 0, 0, 0 for M, Y and C
                // and 127 for K.
                destination[dest++] = (byte)Math.Max(0, Math.Min(byte.MaxValue, byte.MaxValue * m));
                destination[dest++] = (byte)Math.Max(0, Math.Min(byte.MaxValue, byte.MaxValue * y));
                destination[dest++] = (byte)Math.Max(0, Math.Min(byte.MaxValue, byte.MaxValue * c));
                destination[dest++] = (byte)Math.Max(0, Math.Min(byte.MaxValue, byte.MaxValue * k));
            }
        }
    }
}

/*
 * Converts a rectangle of 4-byte pixels into 3-byte pixels. Source rows are read DestStride apart
 * and destination rows written fullStride apart.
 */
using System;

internal sealed class CmykToRgbConverter3 : PixelFormatConverter
{
    protected override void ConvertPixels(byte[] source, int sourceIdx, int left, int rectWidth, int rectHeight, byte[] destination, int destinationRow, int fullStride)
    {
        int src, dest, bufferSize = this.DestFormat.ChannelsCount;
        for (int y = 0; y < rectHeight; y++)
        {
            src = sourceIdx + this.DestStride * y;

            int destinationRowIdx = y * fullStride + destinationRow;
            dest = destinationRowIdx;
            for (int x = 0; x < rectWidth; x++)
            {
                // cmyk -> rgb
                double c = 1 - ((double)source[src++] / 255);
                double m = 1 - ((double)source[src++] / 255);
                double y1 = 1 - ((double)source[src++] / 255);
                double k = 1 - ((double)source[src++] / 255);
                // c and k are inverted bytes, so 1 - c is the source fraction again: each output
                // is the first byte × the fourth byte / 255, then clamped and truncated. Bytes
                // 255, 128, 0, 255 give about 255, 128, 0, and a fourth byte of 0 gives black.
                destination[dest++] = (byte)Math.Max(0, Math.Min(byte.MaxValue, byte.MaxValue * (1 - c) * (1 - k)));
                destination[dest++] = (byte)Math.Max(0, Math.Min(byte.MaxValue, byte.MaxValue * (1 - m) * (1 - k)));
                destination[dest++] = (byte)Math.Max(0, Math.Min(byte.MaxValue, byte.MaxValue * (1 - y1) * (1 - k)));
            }
        }
    }
}

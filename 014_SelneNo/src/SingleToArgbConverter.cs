/*
 * Reads a 4-byte float per pixel in the machine's byte order, truncates it to a byte and writes
 * that byte three times, so 200.7 becomes 200, 200, 200. No fourth output byte is written.
 */
using System;

internal sealed class SingleToArgbConverter : RowConverterBase
{
    protected override void ConvertPixelRows(byte[] bytes, int xStart, int pixelsInBlock, int width, int blockHeight, byte[] values, int offset, int stride)
    {
        int indexY, indexBytes, indexValue;
        byte b;
        for (int y = 0; y < blockHeight; y++)
        {
            indexY = xStart + this.bjjh * y;
            indexValue = y * stride + offset;
            indexBytes = indexY;
            for (int x = 0; x < width; x++)
            {
                b = (byte)BitConverter.ToSingle(bytes, indexBytes);
                values[indexValue++] = b;
                values[indexValue++] = b;
                values[indexValue++] = b;
                indexBytes += 4;
            }
        }
    }
}

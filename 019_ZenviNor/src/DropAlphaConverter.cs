/*
 * Copies each 4-byte source pixel to 3 destination bytes, keeping the first three bytes in order
 * and dropping the fourth.
 */
using System;

internal sealed class DropAlphaConverter : PixelFormatConverter
{
    // Convert 32bpp to 24bpp, dropping the last byte of each pixel
    protected override void ConvertPixels(byte[] source, int sourceOffset, int bitOffset, int width, int height, byte[] destination, int destOffset, int destStride)
    {
        for (int rowIndex = 0; rowIndex < height; rowIndex++)
        {
            // Source rows are spaced by the base class's DestStride and destination rows by
            // destStride; the source pixel starts at colIndex * 4, so row padding never shifts
            // pixels.
            int readLocation = sourceOffset + DestStride * rowIndex;
            int writeLocation = rowIndex * destStride + destOffset;
            for (int colIndex = 0; colIndex < width; colIndex++)
            {
                int readPtr = colIndex * 4 + readLocation;
                byte alpha = source[readPtr++];
                byte red = source[readPtr++];
                // The third byte is read without advancing because the fourth is skipped; a pixel
                // 10,20,30,40 becomes 10,20,30.
                byte green = source[readPtr];
                destination[writeLocation++] = alpha;
                destination[writeLocation++] = red;
                destination[writeLocation++] = green;
            }
        }
    }
}

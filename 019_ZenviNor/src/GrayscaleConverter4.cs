/*
 * Turns 3-byte pixels, read as blue, green, red, into one gray byte each, stepping source rows by
 * TargetStride and destination rows by destStride.
 */
using System;

internal sealed class GrayscaleConverter4 : PixelRowWriter
{
    // Convert BGR to grayscale
    protected override void ConvertPixels(byte[] source, int sourceOffset, int bitOffset, int width, int height, byte[] destination, int destOffset, int destStride)
    {
        for (int rowIndex = 0; rowIndex < height; rowIndex++)
        {
            int readPtr = sourceOffset + TargetStride * rowIndex;
            int writePtr = rowIndex * destStride + destOffset;

            for (int x = 0; x < width; x++)
            {
                byte blue = source[readPtr++];
                byte green = source[readPtr++];
                byte red = source[readPtr++];

                // These are the Rec. 709 luma weights, summing to 1; the cast truncates, so pure
                // green 255 gives 182.376 and then 182.
                destination[writePtr++] = (byte)(0.2126 * red + 0.7152 * green + 0.0722 * blue);
            }
        }
    }
}

/*
 * Converts rows of 3-byte red, green, blue pixels into one 4-byte float gray value per pixel, on
 * the same 0..255 scale as the input.
 */
using System;

internal sealed class RgbToFloatGrayConverter : PixelConverter2
{
    public RgbToFloatGrayConverter() : base()
    {
    }

    protected override void ConvertRows(byte[] source, int sourceOffset, int sourceBitOffset, int width, int rows, byte[] destination, int destinationOffset, int destinationStride)
    {
        int row, destinationIndex, sourceIndex;
        byte red, green, blue;
        for (row = 0; row < rows; row++)
        {
            int rowStart = sourceOffset + sourceStride * row;
            destinationIndex = row * destinationStride + destinationOffset;
            sourceIndex = rowStart;
            for (int column = 0; column < width; column++)
            {
                red = source[sourceIndex++];
                green = source[sourceIndex++];
                blue = source[sourceIndex++];
                // BitConverter gives the bytes in the machine's byte order, so the output layout
                // follows the platform's endianness; green carries 0.7152 of the weight.
                byte[] grayBytes = BitConverter.GetBytes(0.2126f * red + 0.7152f * green + 0.0722f * blue);
                Buffer.BlockCopy(grayBytes, 0, destination, destinationIndex, grayBytes.Length);
                destinationIndex += grayBytes.Length;
            }
        }
    }
}

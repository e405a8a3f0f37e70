/*
 * Turns four-byte floating-point gray samples into four-byte pixels by repeating the gray value in
 * the first three bytes and setting the fourth to 255.
 */
using System;

internal sealed class FloatGrayConverter : FloatConverterBase
{
    public FloatGrayConverter()
    {
    }

    protected override void ConvertRows(byte[] source, int sourceOffset, int bitOffset, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        for (int row = 0; row < height; row++)
        {
            int sourceIndex = sourceOffset + SourceStride * row;
            int destinationIndex = row * destinationStride + destinationOffset;
            for (int x = 0; x < width; x++)
            {
                // The float at the current index is cast to byte, which drops the fraction, so
                // 127.8 becomes 127.
                byte gray = (byte)BitConverter.ToSingle(source, sourceIndex);
                destination[destinationIndex++] = gray;
                destination[destinationIndex++] = gray;
                destination[destinationIndex++] = gray;
                destination[destinationIndex++] = 255;
                sourceIndex += 4;
            }
        }
    }
}

/*
 * Reads one 4-byte float per pixel and writes it to three identical channels, followed by 255.
 */
using System;

internal sealed class FloatToRgba : PixelConverter
{
    protected override void ConvertBytes(byte[] source, int sourceOffset, int sourceLeft, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        for (int row = 0; row < height; row++)
        {
            int sourceIndex = sourceOffset + SourceStride * row;
            int targetIndex = row * destinationStride + destinationOffset;
            for (int pixel = 0; pixel < width; pixel++)
            {
                // BitConverter uses the machine's byte order. The cast drops the fraction, so the
                // float is read as a 0..255 value: 0.7 becomes 0 and 200.9 becomes 200.
                byte value = (byte)BitConverter.ToSingle(source, sourceIndex);
                destination[targetIndex++] = value;
                destination[targetIndex++] = value;
                destination[targetIndex++] = value;
                destination[targetIndex++] = 255;
                sourceIndex += 4;
            }
        }
    }
}

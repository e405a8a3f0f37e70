/*
 * Reads four-byte pixels and writes one four-byte float per pixel holding a weighted sum of the
 * first three bytes; the fourth source byte is skipped.
 */
using System;

internal sealed class FloatLuminanceConverter : FloatConverterBase
{
    public FloatLuminanceConverter()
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
                byte blue = source[sourceIndex++];
                byte green = source[sourceIndex++];
                byte red = source[sourceIndex++];
                sourceIndex++;
                // The weights sum to 1, so bytes (255, 255, 255) give about 255.0. The float's
                // bytes are then copied in the platform's byte order.
                float luminance = 0.2126f * red + 0.7152f * green + 0.0722f * blue;
                byte[] bytes = BitConverter.GetBytes(luminance);
                Buffer.BlockCopy(bytes, 0, destination, destinationIndex, bytes.Length);
                destinationIndex += bytes.Length;
            }
        }
    }
}

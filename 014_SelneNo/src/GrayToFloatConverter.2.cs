/*
 * Converts 4-byte pixels, read as blue, green, red and an ignored fourth byte, into one 4-byte
 * float gray value each. The value uses the weights 0.2126, 0.7152 and 0.0722 and is not rescaled,
 * so white gives about 255. Rows advance by sourceStride and destinationStride.
 */
using System;

internal sealed class GrayToFloatConverter : PixelConverterBase
{
    protected override void ConvertRows(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        for (int y = 0; y < height; y++)
        {
            int target = y * destinationStride + destinationOffset;
            int position = sourceOffset + sourceStride * y;
            for (int x = 0; x < width; x++)
            {
                byte blue = source[position++];
                byte green = source[position++];
                byte red = source[position++];
                position++;
                float gray = 0.2126f * red + 0.7152f * green + 0.0722f * blue;
                // BitConverter emits the float in the machine's byte order, and its length of 4
                // bytes advances the target.
                byte[] bytes = BitConverter.GetBytes(gray);
                Buffer.BlockCopy(bytes, 0, destination, target, bytes.Length);
                target += bytes.Length;
            }
        }
    }
}

/*
 * Converts four-byte source pixels into one float per pixel, written as four bytes in machine byte
 * order, using the BT.709 luma weights on the first three bytes.
 */
using System;

/// <summary>
/// Converts four-byte pixels into float luminance values.
/// </summary>
internal sealed class LuminanceFloatEncoder : RowConverterBase
{
    protected override void EncodeRow(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        for (int row = 0; row < height; row++)
        {
            int position = sourceOffset + sourceStride * row;
            int target = row * destinationStride + destinationOffset;
            for (int x = 0; x < width; x++)
            {
                byte red = source[position++];
                byte green = source[position++];
                byte blue = source[position++];
                position++;
                // The weights sum to 1, so white (255, 255, 255) gives 255.0 and results stay
                // between 0 and 255.
                byte[] bytes = BitConverter.GetBytes(0.2126f * red + 0.7152f * green + 0.0722f * blue);
                Buffer.BlockCopy(bytes, 0, destination, target, bytes.Length);
                target += bytes.Length;
            }
        }
    }
}

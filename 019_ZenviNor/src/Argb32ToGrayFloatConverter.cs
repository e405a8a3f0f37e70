/*
 * Converts rows of 4-byte pixels into one 4-byte float luminance per pixel, keeping the fractional
 * part. Source rows are bdda bytes apart and destination rows destinationStride bytes apart.
 */
using System;

internal sealed class Argb32ToGrayFloatConverter : FloatConverterBase
{
    public Argb32ToGrayFloatConverter()
    {
    }

    protected override void ConvertRows(
      byte[] source,
      int sourceOffset,
      int startBit,
      int width,
      int height,
      byte[] destination,
      int destinationOffset,
      int destinationStride)
    {
        for (int row = 0; row < height; ++row)
        {
            int rowStart = sourceOffset + this.bdda * row;
            int destinationIndex = row * destinationStride + destinationOffset;
            int sourceIndex = rowStart;
            for (int column = 0; column < width; ++column)
            {
                byte first = source[sourceIndex++];
                byte second = source[sourceIndex++];
                byte third = source[sourceIndex++];
                ++sourceIndex;
                // Rec. 709 weights, with the first byte weighted as blue and the third as red.
                // The fourth byte is skipped.
                float luminance = 0.0722f * first + 0.7152f * second + 0.2126f * third;
                // BitConverter.GetBytes gives the float's 4 bytes in the machine's byte order, so
                // BitConverter.ToSingle on the same machine reads the value back. A new array is
                // allocated for every pixel.
                byte[] bytes = BitConverter.GetBytes(luminance);
                Buffer.BlockCopy((Array) bytes, 0, (Array) destination, destinationIndex, bytes.Length);
                destinationIndex += bytes.Length;
            }
        }
    }
}

/*
 * Turns four-byte pixels into one 32-bit float gray value per pixel row by row: the first three
 * bytes are read as red, green, blue, the fourth is skipped, and the float's bytes are copied to
 * the destination.
 */
using System;
namespace SelneNo
{
    internal sealed class GrayToFloatConverter : PixelRowConverterBase
    {
        protected override void ConvertRows(
          byte[] source,
          int sourceOffset,
          int bitOffset,
          int width,
          int rowCount,
          byte[] destination,
          int destinationOffset,
          int destinationStride)
        {
            for (int row = 0; row < rowCount; ++row)
            {
                int sourceIndex = sourceOffset + this.ackr * row;
                int destinationIndex = row * destinationStride + destinationOffset;
                for (int x = 0; x < width; ++x)
                {
                    byte red = source[sourceIndex++];
                    byte green = source[sourceIndex++];
                    byte blue = source[sourceIndex++];
                    ++sourceIndex;
                    float gray = 0.2126f * red + 0.7152f * green + 0.0722f * blue;
                    // BitConverter yields four bytes in the machine's byte order; red 200, green
                    // 100, blue 0 gives about 114.04f, kept on the 0..255 scale rather than 0..1.
                    byte[] bytes = BitConverter.GetBytes(gray);
                    Buffer.BlockCopy((Array) bytes, 0, (Array) destination, destinationIndex, bytes.Length);
                    destinationIndex += bytes.Length;
                }
            }
        }
    }
}

/*
 * Converts rows of four-byte pixels, stored as blue, green, red and an ignored fourth byte, into
 * one grayscale float per pixel. Each float is written as its four bytes in machine byte order.
 */
using System;
using Aspose.GlobalCS;
using Aspose.GlobalCS.Text;

namespace Aspose.Drawing
{
    internal sealed class GrayscaleConverter : BitPackedCodecBase
    {
        public GrayscaleConverter()
        {
        }

        protected override void ProcessBlock(byte[] source, int sourceOffset, int startColumn, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
        {
            for (int row = 0; row < height; row++)
            {
                // Source rows are RowBytes apart and destination rows are destinationStride apart,
                // both counted in bytes from their offsets.
                int rowStart = sourceOffset + this.RowBytes * row;
                int destIndex = row * destinationStride + destinationOffset;
                int srcIndex = rowStart;
                for (int x = 0; x < width; x++)
                {
                    byte blue = source[srcIndex++];
                    byte green = source[srcIndex++];
                    byte red = source[srcIndex++];
                    srcIndex++;
                    // Uses the BT.709 luma weights with no clamping or rounding; for example, pure
                    // red 255 gives 0.2126 * 255 = 54.213, and white gives about 255.
                    byte[] luminance = System.BitConverter.GetBytes(0.2126f * red + 0.7152f * green + 0.0722f * blue);
                    System.Buffer.BlockCopy(luminance, 0, destination, destIndex, luminance.Length);
                    destIndex += luminance.Length;
                }
            }
        }
    }
}

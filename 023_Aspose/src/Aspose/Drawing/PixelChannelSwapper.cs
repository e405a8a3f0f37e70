/*
 * Copies four-byte pixels row by row, swapping each pixel's first and third bytes.
 */
namespace Aspose.Drawing
{
    internal sealed class PixelChannelSwapper : BitPackedCodecBase
    {
        protected override void ProcessBlock(byte[] source, int sourceOffset, int column, int width, int rows, byte[] destination, int destinationOffset, int destinationStride)
        {
            for (int row = 0; row < rows; row++)
            {
                // Source rows step by RowBytes and destination rows step by destinationStride, so
                // the two buffers can have different row pitches.
                int rowStart = sourceOffset + RowBytes * row;
                int target = row * destinationStride + destinationOffset;
                int index = rowStart;
                for (int pixel = 0; pixel < width; pixel++)
                {
                    byte first = source[index++];
                    byte second = source[index++];
                    byte third = source[index++];
                    byte fourth = source[index++];
                    // Example: source bytes 10, 20, 30, 40 are written as 30, 20, 10, 40.
                    destination[target++] = third;
                    destination[target++] = second;
                    destination[target++] = first;
                    destination[target++] = fourth;
                }
            }
        }
    }
}

/// <summary>
/// Copies the first byte of every 3-byte source pixel into a one-byte-per-pixel output. Each row
/// reads 3 × width source bytes and writes width bytes, with rows advancing by sourceStride and
/// destinationStride.
/// </summary>
internal sealed class FirstChannelExtractor : PixelConverter2
{
    public FirstChannelExtractor()
    {
    }

    protected override void ConvertRows(byte[] source, int sourceOffset, int sourceBitOffset, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        for (int row = 0; row < height; row++)
        {
            int sourceIndex = sourceOffset + this.sourceStride * row;
            int destinationIndex = destinationOffset + destinationStride * row;
            for (int column = 0; column < width; column++)
            {
                byte first = source[sourceIndex];
                sourceIndex += 3;
                destination[destinationIndex++] = first;
            }
        }
    }
}

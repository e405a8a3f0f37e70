/// <summary>
/// Copies four-byte pixels into three bytes in reverse component order.
/// </summary>
internal sealed class BgrSwapConverter : GrayscaleConverterBase
{
    public BgrSwapConverter()
    {
    }

    /// <summary>
    /// Walks height rows. Source rows start SourceStride bytes apart from sourceOffset, and
    /// destination rows start destinationStride bytes apart from destinationOffset, so either
    /// buffer may hold padding past width pixels.
    /// </summary>
    protected override void ConvertRows(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        for (int row = 0; row < height; row++)
        {
            int rowStart = sourceOffset + SourceStride * row;
            int destinationIndex = row * destinationStride + destinationOffset;
            int sourceIndex = rowStart;
            for (int column = 0; column < width; column++)
            {
                byte first = source[sourceIndex++];
                byte second = source[sourceIndex++];
                byte third = source[sourceIndex++];
                // A source pixel takes four bytes but only three are written, so the source index
                // moves by four per pixel and the destination index by three; source bytes 10, 20,
                // 30, 40 come out as 30, 20, 10.
                sourceIndex++;
                destination[destinationIndex++] = third;
                destination[destinationIndex++] = second;
                destination[destinationIndex++] = first;
            }
        }
    }
}

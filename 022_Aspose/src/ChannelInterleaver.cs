internal sealed class ChannelInterleaver : PixelConverterBase
{
    /// <summary>
    /// Each 3-byte source group becomes a 2-byte pair: the first byte of the group, then an alpha
    /// of 255. For example, 6 source bytes give 4 destination bytes.
    /// </summary>
    protected override void ConvertRow(byte[] source, int sourceOffset, int sourceLength, int rowIndex, int columnCount, byte[] destination, int destinationOffset, int destinationLength)
    {
        // The base passes the width and height as rowIndex and columnCount, and the destination
        // row stride as destinationLength.
        for (int row = 0; row < columnCount; row++)
        {
            int sourceIndex = sourceOffset + rowStride * row;
            int destinationIndex = destinationOffset + destinationLength * row;
            for (int column = 0; column < rowIndex; column++)
            {
                destination[destinationIndex] = source[sourceIndex];
                destination[destinationIndex + 1] = 255;
                sourceIndex += 3;
                destinationIndex += 2;
            }
        }
    }
}

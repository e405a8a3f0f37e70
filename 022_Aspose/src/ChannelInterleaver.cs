internal sealed class ChannelInterleaver : PixelConverterBase
{
    /// <summary>
    /// Each 3-byte source group becomes a 2-byte pair: the first byte of the group, then an alpha
    /// of 255. For example, 6 source bytes give 4 destination bytes.
    /// </summary>
    protected override void ConvertRow(byte[] source, int sourceOffset, int sourceLength, int rowIndex, int columnCount, byte[] destination, int destinationOffset, int destinationLength)
    {
        int destinationIndex = 0;
        for (int sourceIndex = 0; sourceIndex < source.Length; sourceIndex += 3)
        {
            destination[destinationIndex] = source[sourceIndex];
            destination[destinationIndex + 1] = 255;
            destinationIndex += 2;
        }
    }
}

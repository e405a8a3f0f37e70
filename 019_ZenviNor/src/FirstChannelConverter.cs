/// <summary>
/// Copies the first byte of each 3-byte source pixel into a 1-byte-per-pixel destination, reading
/// and discarding the other two bytes. Source rows start SourceRowStride bytes apart and
/// destination rows destinationStride apart. For example, pixel bytes 7, 8, 9 give 7.
/// </summary>
internal sealed class FirstChannelConverter : ChannelConverterBase
{
    public FirstChannelConverter()
    {
    }

    protected override void Convert(byte[] source, int sourceOffset, int sourceBitOffset, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        int row = 0;
        
        while (row < height)
        {
            int destinationIndex;
            
            int sourceIndex = sourceOffset + this.SourceRowStride * row;
            destinationIndex = destinationOffset + destinationStride * row;
            int column = 0;
            
            while (column < width)
            {
                byte first = source[sourceIndex++];
                _ = source[sourceIndex++];
                _ = source[sourceIndex++];
                destination[destinationIndex++] = first;
                column++;
            }
            
            row++;
        }
    }
}

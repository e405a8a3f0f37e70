/// <summary>
/// Writes each 2-byte source pixel as three copies of its first byte. The source index steps by 2,
/// so the second byte is never read. Rows start SourceStride bytes apart in the source and
/// destinationStride apart in the destination, and each destination row gets 3 * width bytes. For
/// example, 40, 200 becomes 40, 40, 40.
/// </summary>
internal sealed class GrayReplicateStridedConverter : ConverterBase
{
    public GrayReplicateStridedConverter()
    {
    }

    protected override void Convert(byte[] source, int sourceOffset, int sourceBitOffset, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        int sourceIndex;
        int destinationIndex;
        int row = 0;
        
        while (row < height)
        {
            int column;
            byte gray;
            
            int rowStart = sourceOffset + this.SourceStride * row;
            destinationIndex = row * destinationStride + destinationOffset;
            sourceIndex = rowStart;
            column = 0;
            
            while (column < width)
            {
                gray = source[sourceIndex];
                destination[destinationIndex++] = gray;
                destination[destinationIndex++] = gray;
                destination[destinationIndex++] = gray;
                sourceIndex += 2;
                column++;
            }
            
            row++;
        }
    }
}

/// <summary>
/// Expands 2-byte source pixels into 3-byte pixels by copying each pixel's first byte into all
/// three destination bytes and skipping the second byte. Source rows begin SourceRowStride bytes
/// apart and destination rows destinationStride apart. For example, source bytes 90, 255 become 90,
/// 90, 90.
/// </summary>
internal sealed class GrayReplicateConverter : ChannelConverterBase
{
    public GrayReplicateConverter()
    {
    }

    protected override void Convert(byte[] source, int sourceOffset, int sourceBitOffset, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        int destinationIndex;
        int row = 0;
        
        while (row < height)
        {
            byte gray;
            
            int sourceIndex;
            
            int rowStart = sourceOffset + this.SourceRowStride * row;
            destinationIndex = row * destinationStride + destinationOffset;
            sourceIndex = rowStart;
            int column = 0;
            
            while (column < width)
            {
                gray = source[sourceIndex++];
                
                sourceIndex++;
                
                destination[destinationIndex++] = gray;
                destination[destinationIndex++] = gray;
                destination[destinationIndex++] = gray;
                column++;
            }
            
            row++;
        }
    }
}

/// <summary>
/// Turns 4-byte pixels, read as blue, green, red and alpha, into 2-byte pixels of gray followed by
/// the unchanged source alpha byte. Gray is the weighted sum of red, green and blue, truncated by
/// the byte cast. For example, red 255 alone gives 54 from 54.21. Source rows are SourceRowStride
/// bytes apart and destination rows destinationStride apart.
/// </summary>
internal sealed class LumaAlphaExtractor : ChannelConverterBase
{
    public LumaAlphaExtractor()
    {
    }

    protected override void Convert(byte[] source, int sourceOffset, int sourceBitOffset, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        int sourceIndex;
        int row = 0;
        
        while (row < height)
        {
            int destinationIndex;
            
            int rowStart = sourceOffset + this.SourceRowStride * row;
            destinationIndex = row * destinationStride + destinationOffset;
            sourceIndex = rowStart;
            int column = 0;
            
            while (column < width)
            {
                byte blue = source[sourceIndex++];
                
                byte green = source[sourceIndex++];
                
                byte red = source[sourceIndex++];
                
                byte alpha = source[sourceIndex++];
                destination[destinationIndex++] = (byte)(0.2126 * (double)red + 0.7152 * (double)green + 0.0722 * (double)blue);
                destination[destinationIndex++] = alpha;
                column++;
            }
            
            row++;
        }
    }
}

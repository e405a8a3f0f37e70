/// <summary>
/// Converts 4-byte pixels, read as blue, green, red and an unused fourth byte, into 2-byte pixels
/// of gray and a fixed 255. Gray is the weighted sum of red, green and blue, truncated by the byte
/// cast, so pure green 255 gives 182 from 182.38. Source rows start SourceRowStride bytes apart,
/// destination rows destinationStride apart, and each destination row gets 2 * width bytes.
/// </summary>
internal sealed class LumaAlphaPlanarConverter : ChannelConverterBase
{
    public LumaAlphaPlanarConverter()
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
                
                sourceIndex++;
                
                destination[destinationIndex++] = (byte)(0.2126 * (double)red + 0.7152 * (double)green + 0.0722 * (double)blue);
                destination[destinationIndex++] = byte.MaxValue;
                column++;
            }
            
            row++;
        }
    }
}

/// <summary>
/// Turns 4-byte pixels, read as blue, green, red and an ignored fourth byte, into 2-byte pixels: a
/// gray byte from the weighted sum of red, green and blue, followed by 255. The byte cast truncates
/// the sum, so pure blue 255 alone gives 18 from 18.41. Source rows step by SourceStride and
/// destination rows by destinationStride.
/// </summary>
internal sealed class LumaAlphaConverter : ConverterBase
{
    public LumaAlphaConverter()
    {
    }

    protected override void Convert(byte[] source, int sourceOffset, int sourceBitOffset, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        int sourceIndex;
        int row = 0;
        
        while (row < height)
        {
            int destinationIndex;
            
            int rowStart = sourceOffset + this.SourceStride * row;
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

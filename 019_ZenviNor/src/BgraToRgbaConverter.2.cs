/// <summary>
/// Reads the first three bytes of each source pixel as blue, green and red, then writes them as
/// red, green, blue followed by an alpha byte of 255, so each output pixel is 4 bytes. The source
/// index advances by 3 per pixel. Source rows start SourceStride bytes apart and destination rows
/// destinationStride apart. For example, source bytes 10, 20, 30 become 30, 20, 10, 255.
/// </summary>
internal sealed class BgraToRgbaConverter : ConverterBase
{
    public BgraToRgbaConverter()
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
                byte blue;
                
                byte green;
                blue = source[sourceIndex++];
                
                green = source[sourceIndex++];
                
                byte red = source[sourceIndex++];
                destination[destinationIndex++] = red;
                destination[destinationIndex++] = green;
                destination[destinationIndex++] = blue;
                destination[destinationIndex++] = byte.MaxValue;
                column++;
            }
            
            row++;
        }
    }
}

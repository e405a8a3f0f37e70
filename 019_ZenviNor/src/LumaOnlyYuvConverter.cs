/// <summary>
/// Walks width 2-byte pixels of each of the height source rows.
/// </summary>
internal sealed class LumaOnlyYuvConverter : ConverterBase
{
    public LumaOnlyYuvConverter()
    {
    }

    protected override void Convert(byte[] source, int sourceOffset, int sourceBitOffset, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        for (int row = 0; row < height; row++)
        {
            int destinationIndex = row * destinationStride + destinationOffset;
            
            int sourceIndex = sourceOffset + this.SourceStride * row;
            
            for (int x = 0; x < width; x++)
            {
                // Only the first byte of each pixel is used; the second is stepped over by the +=
                // 2 below.
                byte luma = source[sourceIndex];
                
                destination[destinationIndex] = luma;
                // Both remaining output bytes get the fixed value 128, so each destination pixel
                // is 3 bytes and a row needs 3 * width bytes. For example, source 77, 5 becomes
                // 77, 128, 128.
                destination[destinationIndex + 1] = 128;
                destination[destinationIndex + 2] = 128;
                destinationIndex += 3;
                sourceIndex += 2;
            }
        }
    }
}

/// <summary>
/// Converts width pixels of each of the height source rows, taking every other byte as luma and
/// adding neutral chroma of 128.
/// </summary>
internal sealed class ChromaNeutralYuvConverter : ChannelConverterBase
{
    public ChromaNeutralYuvConverter()
    {
    }

    protected override void Convert(byte[] source, int sourceOffset, int sourceBitOffset, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        for (int row = 0; row < height; row++)
        {
            int destinationIndex = row * destinationStride + destinationOffset;
            
            int sourceIndex = sourceOffset + this.SourceRowStride * row;
            
            for (int x = 0; x < width; x++)
            {
                byte luma = source[sourceIndex];
                
                destination[destinationIndex] = luma;
                destination[destinationIndex + 1] = 128;
                destination[destinationIndex + 2] = 128;
                destinationIndex += 3;
                sourceIndex += 2;
            }
        }
    }
}

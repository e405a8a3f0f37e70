/// <summary>
/// Ignores geometry and converts the whole source buffer, taking every other byte as luma and
/// adding neutral chroma of 128.
/// </summary>
internal sealed class ChromaNeutralYuvConverter : ChannelConverterBase
{
    public ChromaNeutralYuvConverter()
    {
    }

    protected override void Convert(byte[] source, int sourceOffset, int sourceBitOffset, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        int destinationIndex = 0;
        
        int sourceIndex = 0;
        
        // The destination must be at least 1.5 times the source length.
        while (sourceIndex < source.Length)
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

/// <summary>
/// Ignores offsets, width, height and stride, and walks the whole source buffer as 2-byte pixels.
/// </summary>
internal sealed class LumaOnlyYuvConverter : ConverterBase
{
    public LumaOnlyYuvConverter()
    {
    }

    protected override void Convert(byte[] source, int sourceOffset, int sourceBitOffset, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        int destinationIndex = 0;
        
        int sourceIndex = 0;
        
        // The destination must hold 3 bytes for every 2 source bytes, or indexing throws.
        while (sourceIndex < source.Length)
        {
            byte luma = source[sourceIndex];
            
            destination[destinationIndex] = luma;
            // The value 128 is neutral chroma for 8-bit Cb and Cr, which gives a gray result.
            destination[destinationIndex + 1] = 128;
            destination[destinationIndex + 2] = 128;
            destinationIndex += 3;
            sourceIndex += 2;
        }
    }
}

/// <summary>
/// Gray maps to luma, and chroma is set to the neutral value 128.
/// </summary>
internal sealed class GrayToYccConverter : PixelConverterBase
{
    protected override void ConvertPixels(byte[] source, int sourceOffset, int sourceX, int width, int height,
        byte[] destination, int destinationOffset, int destinationStride)
    {
        int destinationIndex = 0;
        // Walks the whole source array regardless of width and height, so the destination needs 3
        // * source.Length bytes.
        for (int sourceIndex = 0; sourceIndex < source.Length; sourceIndex++)
        {
            destination[destinationIndex++] = source[sourceIndex];
            destination[destinationIndex++] = 128;
            destination[destinationIndex++] = 128;
        }
    }
}

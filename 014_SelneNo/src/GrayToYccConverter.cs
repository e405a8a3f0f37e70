/// <summary>
/// Gray maps to luma, and chroma is set to the neutral value 128.
/// </summary>
internal sealed class GrayToYccConverter : PixelConverterBase
{
    protected override void ConvertPixels(byte[] source, int sourceOffset, int sourceX, int width, int height,
        byte[] destination, int destinationOffset, int destinationStride)
    {
        // Each row is read from the source offset and stride and written at the destination offset
        // and stride, 3 bytes per pixel.
        for (int row = 0; row < height; row++)
        {
            int sourceIndex = sourceOffset + amwt * row;
            int destinationIndex = row * destinationStride + destinationOffset;
            for (int column = 0; column < width; column++, sourceIndex++)
            {
                destination[destinationIndex++] = source[sourceIndex];
                destination[destinationIndex++] = 128;
                destination[destinationIndex++] = 128;
            }
        }
    }
}

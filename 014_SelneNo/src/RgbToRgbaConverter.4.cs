/// <summary>
/// Expands 3-byte pixels to 4 bytes by copying the three bytes in order and appending an alpha
/// byte. Source rows advance by amwt and destination rows by destinationStride, each from its own
/// offset.
/// </summary>
internal sealed class RgbToRgbaConverter : PixelConverterBase
{
    protected override void ConvertPixels(byte[] source, int sourceOffset, int sourceX, int width, int height,
        byte[] destination, int destinationOffset, int destinationStride)
    {
        for (int row = 0; row < height; row++)
        {
            int sourceIndex = sourceOffset + amwt * row;
            int destinationIndex = row * destinationStride + destinationOffset;
            for (int column = 0; column < width; column++)
            {
                byte first = source[sourceIndex++];
                byte second = source[sourceIndex++];
                byte third = source[sourceIndex++];
                destination[destinationIndex++] = first;
                destination[destinationIndex++] = second;
                destination[destinationIndex++] = third;
                // Every output pixel gets an alpha of 255, whatever the source holds.
                destination[destinationIndex++] = 255;
            }
        }
    }
}

/// <summary>
/// Reverses each three-byte pixel from blue, green, red to red, green, blue, so (10, 20, 30)
/// becomes (30, 20, 10). Source rows start InputStride apart from sourceOffset. Destination rows
/// start destinationStride apart from destinationOffset, three bytes per pixel.
/// </summary>
internal sealed class Bgr24ToRgb24Converter : StridedPixelConverter
{
    protected override void ConvertRows(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        for (int row = 0; row < height; row++)
        {
            int sourceIndex = sourceOffset + InputStride * row;
            int destinationIndex = row * destinationStride + destinationOffset;
            for (int x = 0; x < width; x++)
            {
                byte blue = source[sourceIndex++];
                byte green = source[sourceIndex++];
                byte red = source[sourceIndex++];
                destination[destinationIndex++] = red;
                destination[destinationIndex++] = green;
                destination[destinationIndex++] = blue;
            }
        }
    }
}

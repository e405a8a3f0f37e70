/// <summary>
/// Expands each three-byte blue, green, red pixel into four bytes, red, green, blue and an alpha of
/// 255, so (10, 20, 30) becomes (30, 20, 10, 255). Source rows are SourceStride apart and
/// destination rows destinationStride apart, so the destination needs four bytes per pixel.
/// </summary>
internal sealed class Bgr24ToRgba32Converter : RowPixelConverter
{
    protected override void ConvertRows(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        for (int row = 0; row < height; row++)
        {
            int sourceIndex = sourceOffset + SourceStride * row;
            int destinationIndex = row * destinationStride + destinationOffset;
            for (int x = 0; x < width; x++)
            {
                byte blue = source[sourceIndex++];
                byte green = source[sourceIndex++];
                byte red = source[sourceIndex++];
                destination[destinationIndex++] = red;
                destination[destinationIndex++] = green;
                destination[destinationIndex++] = blue;
                destination[destinationIndex++] = 255;
            }
        }
    }
}

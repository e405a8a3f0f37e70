/// <summary>
/// Widens each two-byte gray-and-alpha pixel to four bytes, with gray copied three times and alpha
/// forced to 255. The source alpha is skipped, so (90, 40) becomes (90, 90, 90, 255). Source rows
/// start InputStride apart from sourceOffset.
/// </summary>
internal sealed class GrayAlpha16ToRgba32Converter : StridedPixelConverter
{
    protected override void ConvertRows(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        for (int row = 0; row < height; row++)
        {
            int sourceIndex = sourceOffset + InputStride * row;
            int destinationIndex = row * destinationStride + destinationOffset;
            for (int x = 0; x < width; x++)
            {
                byte gray = source[sourceIndex];
                destination[destinationIndex++] = gray;
                destination[destinationIndex++] = gray;
                destination[destinationIndex++] = gray;
                destination[destinationIndex++] = 255;
                sourceIndex += 2;
            }
        }
    }
}

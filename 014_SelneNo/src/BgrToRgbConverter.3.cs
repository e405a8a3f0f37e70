/// <summary>
/// Swaps the outer bytes of each 3-byte pixel: the third source byte is written first and the first
/// written last, while the middle byte stays in place. Each source row starts amwt bytes after the
/// previous one, and each destination row starts destinationStride bytes after the previous one.
/// </summary>
internal sealed class BgrToRgbConverter : PixelConverterBase
{
    protected override void ConvertPixels(byte[] source, int sourceOffset, int sourceX, int width, int height,
        byte[] destination, int destinationOffset, int destinationStride)
    {
        int sourceStride = amwt;
        for (int row = 0; row < height; row++)
        {
            int sourceIndex = sourceOffset + sourceStride * row;
            int destinationIndex = row * destinationStride + destinationOffset;
            for (int column = 0; column < width; column++)
            {
                byte first = source[sourceIndex++];
                byte second = source[sourceIndex++];
                byte third = source[sourceIndex++];
                // The bytes are written in reverse order, so the pixel 10, 20, 30 becomes 30, 20,
                // 10.
                destination[destinationIndex++] = third;
                destination[destinationIndex++] = second;
                destination[destinationIndex++] = first;
            }
        }
    }
}

/// <summary>
/// Copies three-byte pixels into four-byte pixels in the same channel order and appends 255. Source
/// pixels sit at pixel × 3 from each row start, which advances by SourceStride.
/// </summary>
internal sealed class RgbToRgba : PixelConverter
{
    protected override void ConvertBytes(byte[] source, int sourceOffset, int sourceLeft, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        for (int row = 0; row < height; row++)
        {
            int rowStart = sourceOffset + SourceStride * row;
            int targetIndex = row * destinationStride + destinationOffset;
            for (int pixel = 0; pixel < width; pixel++)
            {
                int sourceIndex = pixel * 3 + rowStart;
                byte first = source[sourceIndex++];
                byte second = source[sourceIndex++];
                byte third = source[sourceIndex];
                destination[targetIndex++] = first;
                destination[targetIndex++] = second;
                destination[targetIndex++] = third;
                destination[targetIndex++] = 255;
            }
        }
    }
}

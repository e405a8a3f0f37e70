/// <summary>
/// Reorders four-byte pixels by swapping the first and third bytes while the second and fourth stay
/// in place, so 10, 20, 30, 40 becomes 30, 20, 10, 40. Unlike the three-byte converters, the fourth
/// source byte is carried over instead of being replaced by 255.
/// </summary>
internal sealed class Bgra32ToRgba32Converter : RowConverterBase
{
    protected override void ConvertPixelRows(byte[] bytes, int xStart, int pixelsInBlock, int width, int blockHeight, byte[] values, int offset, int stride)
    {
        for (int indexY = 0; indexY < blockHeight; indexY++)
        {
            int indexValue = indexY * stride + offset;
            int indexBytes = xStart + this.bjjh * indexY;
            int indexBytesEnd = indexBytes;

            for (int indexX = 0; indexX < width; indexX++)
            {
                byte r = bytes[indexBytesEnd++];
                byte g = bytes[indexBytesEnd++];
                byte b = bytes[indexBytesEnd++];
                byte a = bytes[indexBytesEnd++];

                values[indexValue++] = b;
                values[indexValue++] = g;
                values[indexValue++] = r;
                values[indexValue++] = a;
            }
        }
    }
}

/// <summary>
/// Reads three bytes per pixel and writes them with the first and third swapped, followed by a 255
/// byte, so 10, 20, 30 becomes 30, 20, 10, 255. Source rows are bjjh bytes apart, and output rows
/// are stride bytes apart from offset.
/// </summary>
internal sealed class Bgra32SwapConverter : RowConverterBase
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

                values[indexValue++] = b;
                values[indexValue++] = g;
                values[indexValue++] = r;
                values[indexValue++] = 255;
            }
        }
    }
}

/// <summary>
/// Copies three source bytes per pixel in their original order and appends a fourth byte of 255, so
/// a row of width pixels yields 4 × width output bytes. Source rows start bjjh bytes apart, and
/// output rows start stride bytes apart from offset.
/// </summary>
internal sealed class Bgra32Converter : RowConverterBase
{
    protected override void ConvertPixelRows(byte[] bytes, int xStart, int pixelsInBlock, int width, int blockHeight, byte[] values, int offset, int stride)
    {
        for (int indexY = 0; indexY < blockHeight; indexY++)
        {
            int indexBytes = xStart + this.bjjh * indexY;
            int indexValue = indexY * stride + offset;
            int indexBytesEnd = indexBytes;

            for (int indexX = 0; indexX < width; indexX++)
            {
                byte r = bytes[indexBytesEnd++];
                byte g = bytes[indexBytesEnd++];
                byte b = bytes[indexBytesEnd++];

                values[indexValue++] = r;
                values[indexValue++] = g;
                values[indexValue++] = b;
                values[indexValue++] = 255;
            }
        }
    }
}

/// <summary>
/// Expands gray to four bytes per pixel: one source byte is copied into the first three output
/// bytes, and 255 follows.
/// </summary>
internal sealed class GrayToArgbConverter : RowConverterBase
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
                byte b = bytes[indexBytesEnd];

                values[indexValue++] = b;
                values[indexValue++] = b;
                values[indexValue++] = b;
                values[indexValue++] = 255;
                // Source pixels are two bytes wide, and only the first byte of each is read.
                indexBytesEnd += 2;
            }
        }
    }
}

/// <summary>
/// Expands gray rows to three-byte pixels. The first byte of each two-byte input pixel is copied
/// into all three outputs, and the second byte of each pair is stepped over.
/// </summary>
internal sealed class GrayToRgbConverter : RowConverterBase
{
    protected override void ConvertRows(byte[] bytes, int byteOffset, int columnCountToRead, int width, int height, byte[] pixels, int graphicsOffset, int byteCountToCopy)
    {
        int row;
        for (row = 0; row < height; row++)
        {
            int offset = byteOffset + (row * bytesPerRow);
            int pixel = (row * byteCountToCopy) + graphicsOffset;
            int col;
            int pos = offset;

            for (col = 0; col < width; col++)
            {
                var value = bytes[pos];
                pixels[pixel++] = value;
                pixels[pixel++] = value;
                pixels[pixel++] = value;
                pos += 2;
            }
        }

    }
}

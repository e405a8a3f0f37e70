/// <summary>
/// Rows start DestStride source bytes and destStride destination bytes apart. For each row, the
/// first byte of each 2-byte source pixel is written three times, so the second byte is skipped; a
/// 4-pixel row reads 8 bytes and writes 12.
/// </summary>
internal sealed class GrayscaleExpander : PixelFormatConverter
{
    protected override void ExpandGrayRows(byte[] source, int sourceOffset, int startBit, int columns, int rows, byte[] destination, int destOffset, int destStride)
    {
        int destPosition=default;
        for (int row = 0; row < rows; row++)
        {
            int rowStart = sourceOffset + DestStride * row;
            int rowDest = row * destStride + destOffset;
            destPosition = rowDest;
            int position = rowStart;
            for (int column = 0; column < columns; column++)
            {
                byte gray = source[position];
                destination[destPosition++] = gray;
                destination[destPosition++] = gray;
                destination[destPosition++] = gray;
                position += 2;
            }
        }
    }
}

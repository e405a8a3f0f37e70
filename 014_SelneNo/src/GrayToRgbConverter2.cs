/// <summary>
/// Replicates each one-byte source pixel into three equal output bytes, so a row of width pixels
/// writes 3 × width bytes starting at offset + y × stride.
/// </summary>
internal sealed class GrayToRgbConverter2 : RowConverterBase
{
    protected override void ConvertPixelRows(byte[] bytes, int xStart, int pixelsInBlock, int width, int blockHeight, byte[] values, int offset, int stride)
    {
        int indexY, indexBytes, indexX, indexValue;
        byte b;

        for (int y = 0; y < blockHeight; y++)
        {
            // indexY holds the source byte offset where row y starts, and indexX is added to it
            // for each pixel.
            indexY = xStart + this.bjjh * y;
            indexValue = y * stride + offset;
            for (indexX = 0; indexX < width; indexX++)
            {
                indexBytes = indexX + indexY;
                b = bytes[indexBytes];
                values[indexValue++] = b;
                values[indexValue++] = b;
                values[indexValue++] = b;
            }
        }
    }
}

/// <summary>
/// Reads three-byte pixels and writes only the first byte of each, so the output holds one byte per
/// pixel; the second and third bytes are read and discarded.
/// </summary>
internal sealed class RgbChannelExtractor : RowConverterBase
{
    protected override void ConvertPixelRows(byte[] bytes, int xStart, int pixelsInBlock, int width, int blockHeight, byte[] values, int offset, int stride)
    {
        for (int indexY = 0; indexY < blockHeight; indexY++)
        {
            int indexBytes = xStart + this.bjjh * indexY;
            int indexValue = indexY * stride + offset;

            for (int indexX = 0; indexX < width; indexX++)
            {
                byte r = bytes[indexBytes++];
                byte g = bytes[indexBytes++];
                byte b = bytes[indexBytes++];
                values[indexValue++] = r;
            }
        }
    }
}

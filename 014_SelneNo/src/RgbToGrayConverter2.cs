/// <summary>
/// Converts three-byte pixels to one gray byte each, weighting the first, second and third bytes by
/// 0.0722, 0.7152 and 0.2126 and truncating, so 0, 0, 255 gives 54.
/// </summary>
internal sealed class RgbToGrayConverter2 : RowConverterBase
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

                values[indexValue++] = (byte)(0.2126d * b + 0.7152d * g + 0.0722d * r);
            }
        }
    }
}

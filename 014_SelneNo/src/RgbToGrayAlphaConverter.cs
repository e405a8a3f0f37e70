/// <summary>
/// Converts four-byte pixels to a gray byte followed by a 255 byte, skipping the fourth source
/// byte. The weights 0.0722, 0.7152 and 0.2126 apply to the first, second and third bytes, and the
/// cast truncates.
/// </summary>
internal sealed class RgbToGrayAlphaConverter : RowConverterBase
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
                indexBytesEnd++;

                values[indexValue++] = (byte)(0.2126d * b + 0.7152d * g + 0.0722d * r);
                values[indexValue++] = 255;
            }
        }
    }
}

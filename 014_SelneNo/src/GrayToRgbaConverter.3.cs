/// <summary>
/// Expands 8-bit gray rows into 4-byte pixels. The gray byte is copied into the first three bytes
/// and the fourth is set to 255, so gray 90 becomes 90, 90, 90, 255. Rows are sourceStride and
/// rowStride bytes apart.
/// </summary>
internal sealed class GrayToRgbaConverter : PixelConverterBase
{
    protected override void ConvertPixels(byte[] data, int offset, int bitOffset, int width, int scanLinesCount, byte[] unpackedData, int unpackedOffset, int rowStride)
    {
        for (int row = 0; row < scanLinesCount; ++row)
        {
            int position = offset + sourceStride * row;
            int destinationOffset = row * rowStride + unpackedOffset;
            for (int x = 0; x < width; x++)
            {
                byte gray = data[x + position];
                unpackedData[destinationOffset++] = gray;
                unpackedData[destinationOffset++] = gray;
                unpackedData[destinationOffset++] = gray;
                unpackedData[destinationOffset++] = byte.MaxValue;
            }
        }
    }
}

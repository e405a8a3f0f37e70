/// <summary>
/// Every source byte of the rectangle becomes one 3-byte pixel; rows follow the source and
/// destination strides.
/// </summary>
internal sealed class GrayToYuvConverter : PixelFormatConverter
{
    protected override void ConvertPixels(byte[] source, int sourceIdx, int left, int rectWidth, int rectHeight, byte[] destination, int destinationRow, int fullStride)
    {
        for (int row = 0; row < rectHeight; row++)
        {
            int destinationIndex = row * fullStride + destinationRow;
            int index = sourceIdx + DestStride * row;
            for (int x = 0; x < rectWidth; x++)
            {
                destination[destinationIndex++] = source[index];

                // Cb and Cr values should be set to 128
                destination[destinationIndex++] = 128;
                destination[destinationIndex++] = 128;
                index++;
            }
        }
    }
}

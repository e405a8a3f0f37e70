/// <summary>
/// Ignores the rectangle and strides: every source byte becomes one 3-byte pixel, so the
/// destination needs three times source.Length bytes.
/// </summary>
internal sealed class GrayToYuvConverter : PixelFormatConverter
{
    protected override void ConvertPixels(byte[] source, int sourceIdx, int left, int rectWidth, int rectHeight, byte[] destination, int destinationRow, int fullStride)
    {
        int destinationIndex = 0;
        int index = 0;
        while (index < source.Length)
        {
            destination[destinationIndex++] = source[index];

            // Cb and Cr values should be set to 128
            destination[destinationIndex++] = 128;
            destination[destinationIndex++] = 128;
            index++;
        }
    }
}

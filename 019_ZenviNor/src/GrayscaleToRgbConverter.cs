/// <summary>
/// Expands rows of two-byte source pixels into three-byte gray pixels. The first byte of each pair
/// is copied into all three destination bytes and the second byte is skipped. Source rows begin
/// ctpw bytes apart.
/// </summary>
internal sealed class GrayscaleToRgbConverter : PixelConverterBase
{
    public GrayscaleToRgbConverter() { }

    protected override void ConvertScanline(byte[] source, int sourceOffset, int sourceLength, int width, int rows, byte[] destination, int destinationOffset, int destinationStride)
    {
        for (int row = 0; row < rows; row++)
        {
            int sourceIndex = sourceOffset + ctpw * row;
            int target = row * destinationStride + destinationOffset;

            for (int x = 0; x < width; x++)
            {
                byte gray = source[sourceIndex];

                destination[target++] = gray;
                destination[target++] = gray;
                destination[target++] = gray;

                sourceIndex += 2;
            }
        }
    }
}

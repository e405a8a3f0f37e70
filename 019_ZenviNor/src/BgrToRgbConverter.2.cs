/// <summary>
/// Copies rows of three-byte pixels while reversing the byte order of each one, so the bytes 10,
/// 20, 30 come out as 30, 20, 10. Source row r begins at sourceOffset + ctpw * r and destination
/// row r at destinationOffset + r * destinationStride, and width pixels are converted per row.
/// </summary>
internal sealed class BgrToRgbConverter : PixelConverterBase
{
    public BgrToRgbConverter() { }

    protected override void ConvertScanline(byte[] source, int sourceOffset, int sourceLength, int width, int rows, byte[] destination, int destinationOffset, int destinationStride)
    {
        for (int row = 0; row < rows; row++)
        {
            int rowStart = sourceOffset + ctpw * row;
            int target = row * destinationStride + destinationOffset;
            int sourceIndex = rowStart;

            for (int x = 0; x < width; x++)
            {
                byte first = source[sourceIndex++];
                byte second = source[sourceIndex++];
                byte third = source[sourceIndex++];

                destination[target++] = third;
                destination[target++] = second;
                destination[target++] = first;
            }
        }
    }
}

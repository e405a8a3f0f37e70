/// <summary>
/// Converts rows of four-byte pixels into three-byte pixels. The first three bytes of each pixel
/// are written in reverse order and the fourth is skipped, so 10, 20, 30, 99 becomes 30, 20, 10.
/// Source rows start bdda bytes apart, and destination rows start destinationStride bytes apart.
/// </summary>
internal sealed class BgrxToRgbConverter : FloatConverterBase
{
    public BgrxToRgbConverter() { }

    protected override void ConvertScanline(byte[] source, int sourceOffset, int sourceLength, int width, int rows, byte[] destination, int destinationOffset, int destinationStride)
    {
        for (int row = 0; row < rows; row++)
        {
            int rowStart = sourceOffset + bdda * row;
            int target = row * destinationStride + destinationOffset;
            int sourceIndex = rowStart;

            for (int x = 0; x < width; x++)
            {
                byte first = source[sourceIndex++];
                byte second = source[sourceIndex++];
                byte third = source[sourceIndex++];

                sourceIndex++;

                destination[target++] = third;
                destination[target++] = second;
                destination[target++] = first;
            }
        }
    }
}

/// <summary>
/// Copies a block of byte samples into a destination buffer, writing each source byte four times in
/// a row. Source rows start RowBytes apart, while destination rows start destinationStride apart.
/// </summary>
internal sealed class ByteQuadExpander : BitPackedCodecBase
{
    public ByteQuadExpander()
    {
    }

    protected override void ProcessBlock(byte[] source, int sourceOffset, int sourceBitOffset, int width, int rows, byte[] destination, int destinationOffset, int destinationStride)
    {
        int index;
        for (int row = 0; row < rows; row++)
        {
            int rowStart = sourceOffset + RowBytes * row;
            index = row * destinationStride + destinationOffset;
            for (int column = 0; column < width; column++)
            {
                // Column c of a row fills destination bytes 4c to 4c+3 after that row's start; for
                // example, column 2 fills bytes 8 through 11.
                int sourceIndex = column + rowStart;
                byte value = source[sourceIndex];
                destination[index++] = value;
                destination[index++] = value;
                destination[index++] = value;
                destination[index++] = value;
            }
        }
    }
}

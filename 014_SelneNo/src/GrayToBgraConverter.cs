/// <summary>
/// Expands gray pixels into 4-byte pixels by copying the gray byte into the first three output
/// bytes and setting the fourth to 255.
/// </summary>
internal sealed class GrayToBgraConverter : PixelConverter2
{
    public GrayToBgraConverter() : base()
    {
    }

    protected override void ConvertRows(byte[] source, int sourceOffset, int sourceBitOffset, int width, int rows, byte[] destination, int destinationOffset, int destinationStride)
    {
        int row, rowStart, sourceIndex, destinationIndex;
        byte gray;
        for (row = 0; row < rows; row++)
        {
            rowStart = sourceOffset + sourceStride * row;
            destinationIndex = row * destinationStride + destinationOffset;
            sourceIndex = rowStart;
            for (int column = 0; column < width; column++)
            {
                gray = source[sourceIndex];
                destination[destinationIndex++] = gray;
                destination[destinationIndex++] = gray;
                destination[destinationIndex++] = gray;
                destination[destinationIndex++] = 255;
                // Source pixels take 2 bytes, but only the first is read; the second is skipped
                // and does not affect the output.
                sourceIndex += 2;
            }
        }
    }
}

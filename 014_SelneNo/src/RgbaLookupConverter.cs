/// <summary>
/// Converts rows of 4-byte pixels, read as blue, green, red with the fourth byte skipped, into
/// 3-byte pixels; each output byte sums three lookupTable entries, one per channel, and shifts the
/// total right 16 bits.
/// </summary>
internal sealed class RgbaLookupConverter : YCbCrTableBase
{
    public RgbaLookupConverter() : base()
    {
    }

    protected override void ConvertRows(byte[] source, int sourceOffset, int sourceBitOffset, int width, int rows, byte[] destination, int destinationOffset, int destinationStride)
    {
        int row, destinationIndex, sourceIndex;
        byte blue, green, red;
        for (row = 0; row < rows; row++)
        {
            int rowStart = sourceOffset + sourceStride * row;
            destinationIndex = row * destinationStride + destinationOffset;
            sourceIndex = rowStart;
            for (int column = 0; column < width; column++)
            {
                blue = source[sourceIndex++];
                green = source[sourceIndex++];
                red = source[sourceIndex++];
                sourceIndex++;
                // The offsets pick 256-entry blocks of the table, one per channel and output; + is
                // applied before >>, so the sum is shifted as a whole.
                destination[destinationIndex++] = (byte) (lookupTable[red] + lookupTable[green + 256] + lookupTable[blue + 512] >> 16);
                destination[destinationIndex++] = (byte) (lookupTable[red + 768] + lookupTable[green + 1024] + lookupTable[blue + 1280] >> 16);
                destination[destinationIndex++] = (byte) (lookupTable[red + 1280] + lookupTable[green + 1536] + lookupTable[blue + 1792] >> 16);
            }
        }
    }
}

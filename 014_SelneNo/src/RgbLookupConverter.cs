/*
 * Converts rows of 3-byte pixels, read as blue, green, red, into three output bytes, each the sum
 * of three lookupTable entries shifted right 16 bits.
 */
using SelneNo;

internal sealed class RgbLookupConverter : YCbCrTableBase
{
    public RgbLookupConverter() : base()
    {
    }

    protected override void ConvertRows(byte[] source, int sourceOffset, int sourceBitOffset, int width, int rows, byte[] destination, int destinationOffset, int destinationStride)
    {
        for (int row = 0; row < rows; row++)
        {
            int sourceIndex = sourceOffset + sourceStride * row;
            int destinationIndex = row * destinationStride + destinationOffset;
            for (int column = 0; column < width; column++)
            {
                byte blue = source[sourceIndex++];
                byte green = source[sourceIndex++];
                byte red = source[sourceIndex++];
                // The offsets pick 256-entry blocks of lookupTable indexed by channel value; +
                // binds tighter than >>, so the three entries are summed before the 16-bit shift.
                destination[destinationIndex++] = (byte) (lookupTable[red] + lookupTable[green + 256] + lookupTable[blue + 512] >> 16);
                destination[destinationIndex++] = (byte) (lookupTable[red + 768] + lookupTable[green + 1024] + lookupTable[blue + 1280] >> 16);
                destination[destinationIndex++] = (byte) (lookupTable[red + 1280] + lookupTable[green + 1536] + lookupTable[blue + 1792] >> 16);
            }
        }
    }
}

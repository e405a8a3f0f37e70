/// <summary>
/// Halves a block of rows in place. First, each row's adjacent pairs are summed into its first
/// half, so [1,3,5,7] becomes [4,12,5,7]. Then each pair of rows is summed column-wise over that
/// half and shifted right by 2, because + binds tighter than &gt;&gt;. This packs 2×2 averages at
/// the start of the block, and a trailing odd element or row is ignored.
/// </summary>
internal sealed class WaveletTransform2 : IShortWriter
{
    public WaveletTransform2()
    {
    }

    public void Write(short[] data, int offset, int count, int rowLength)
    {
        int row = offset;
        int rows = count / rowLength;
        int halfRow = rowLength >> 1;
        for (int i = 0; i < rows; i++)
        {
            int target = 0;
            int source = 0;
            while (target < halfRow)
            {
                data[row + target] = (short)(data[row + source] + data[row + source + 1]);
                target++;
                source += 2;
            }
            row += rowLength;
        }
        int targetRow = offset;
        int sourceRow = offset;
        int halfRows = rows >> 1;
        for (int j = 0; j < halfRows; j++)
        {
            for (int k = 0; k < halfRow; k++)
            {
                data[targetRow + k] = (short)(data[sourceRow + k] + data[sourceRow + rowLength + k] >> 2);
            }
            targetRow += rowLength;
            sourceRow += rowLength << 1;
        }
    }
}

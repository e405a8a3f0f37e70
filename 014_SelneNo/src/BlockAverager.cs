/// <summary>
/// Halves a short matrix in both dimensions by averaging each 2×2 block; an odd last row or column
/// is dropped. Rounding before the shift by two adds 1 and 2 alternately across columns, restarting
/// at 1 on each row.
/// </summary>
internal sealed class BlockAverager : IShortMatrixWriter
{
    public BlockAverager() { }
    public short[][] Write(short[][] source)
    {
        int sourceRow, sourceColumn, row, column;
        short[][] result = new short[source.Length / 2][];
        sourceRow = 0;
        for (row = 0; row < (source.Length / 2); row++)
        {
            result[row] = new short[source[0].Length / 2];
            int rounding = 1;
            sourceColumn = 0;
            for (column = 0; column < (source[0].Length / 2); column++)
            {
                result[row][column] = (short)(((source[sourceRow][sourceColumn] + source[sourceRow][sourceColumn + 1] + source[sourceRow + 1][sourceColumn] + source[sourceRow + 1][sourceColumn + 1]) + rounding) >> 2);
                // 1 ^ 3 = 2 and 2 ^ 3 = 1. Example: a block sum of 6 gives (6+1)>>2 = 1, then
                // (6+2)>>2 = 2 in the next column.
                rounding ^= 3;
                sourceColumn += 2;
            }
            sourceRow += 2;
        }
        return result;
    }
}

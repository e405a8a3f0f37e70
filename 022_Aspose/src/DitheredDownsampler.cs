/// <summary>
/// Halves a jagged short array in both dimensions. A rounding bias alternates between 1 and 2
/// across columns (rounding ^= 3) and restarts at 1 on each row, so a block summing to 6 gives 1 in
/// one column and 2 in the next. Odd trailing rows and columns are dropped, and an empty source
/// yields an empty result.
/// </summary>
internal sealed class DitheredDownsampler : IJaggedShortProcessor
{
    public DitheredDownsampler()
    {
    }

    public short[][] ProcessJagged(short[][] source)
    {
        // Halves the array by averaging each 2x2 block; the column count comes from the first
        // row.
        short[][] result = new short[source.Length / 2][];
        int row = 0;
        for (int y = 0; y < source.Length / 2; y++)
        {
            result[y] = new short[source[0].Length / 2];
            int rounding = 1;
            int column = 0;
            for (int x = 0; x < source[0].Length / 2; x++)
            {
                result[y][x] = (short)((source[row][column] + source[row][column + 1] + source[row + 1][column] + source[row + 1][column + 1] + rounding) >> 2);
                rounding ^= 3;
                column += 2;
            }

            row += 2;
        }

        return result;
    }
}

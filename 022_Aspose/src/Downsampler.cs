///<Summary>Provides an optimized method for scaling by two algorithm.</Summary>
internal sealed class Downsampler : IJaggedShortProcessor
{
    public Downsampler()
    {
    }

    /* Methods */
    public short[][] ProcessJagged(short[][] source)
    {
        int sourceRow;
        int sourceColumn;
        int row;
        int column;
        // Output sizes are the source sizes halved with integer division, so an odd last row or
        // column is dropped; a 5x7 source gives 2x3.
        short[][] result = new short[source.Length / 2][];
        sourceRow = 0;
        for (row = 0; row < source.Length / 2; row++)
        {
            // Every output row is sized from the first source row, so all source rows are read as
            // if they were at least that long.
            result[row] = new short[source[0].Length / 2];
            sourceColumn = 0;
            for (column = 0; column < source[0].Length / 2; column++)
            {
                // Each output cell is the mean of a 2x2 block. The four shorts are summed as int
                // and shifted right by 2, which divides by four rounding toward negative infinity:
                // 1, 2, 3 and 4 sum to 10 and give 2, while -10 gives -3.
                result[row][column] = (short)((source[sourceRow][sourceColumn] + source[sourceRow][sourceColumn + 1] + source[sourceRow + 1][sourceColumn] + source[sourceRow + 1][sourceColumn + 1]) >> 2);
                sourceColumn += 2;
            }

            sourceRow += 2;
        }

        return result;
    }
}

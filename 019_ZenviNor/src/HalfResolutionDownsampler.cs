internal sealed class HalfResolutionDownsampler : IShortMatrixFilter
{
    /// <summary>
    /// Expects at least 2 rows, each as long as the first and at least 2 long. Rows and columns
    /// are halved separately; an odd count drops the last row or column, e.g. 5x5 gives 2x2.
    /// </summary>
    public short[][] Transform(short[][] a)
    {
        // Performs average shrinking operation.
        int b, g, i, j;
        short[][] result = new short[a.Length / 2][];
        b = 0;
        for (g = 0; g < a.Length / 2; g++)
        {
            result[g] = new short[a[0].Length / 2];
            // The rounding bias alternates between 1 and 2 along each row so that halves are not
            // always rounded the same way, e.g. sums of 6 give 1 and then 2. It is reset at the
            // start of every row.
            int c = 1;
            i = 0;
            for (j = 0; j < a[0].Length / 2; j++)
            {
                result[g][j] = (short)((a[b][i] + a[b][i + 1] +
                    a[b + 1][i] + a[b + 1][i + 1] + c) >> 2);
                c ^= 3;
                i += 2;
            }
            b += 2;
        }
        return result;
    }
}

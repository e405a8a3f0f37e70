/// <summary>
/// Halves a short grid in both dimensions by averaging each 2 by 2 block: the four values are
/// summed as ints and shifted right by 2. For 1, 2, 3 and 4 the result is 10 &gt;&gt; 2 = 2. An odd
/// last row or column is dropped, and every row width comes from src[0].
/// </summary>
internal sealed class Downsampler : IShortMatrixWriter
{
    public Downsampler()
    {
    }

    public short[][] Write(short[][] src)
    {
        int row = 0, col;
        var dstBitmap = new short[src.Length / 2][];

        for (var i = 0; i < src.Length / 2; i++)
        {
            dstBitmap[i] = new short[src[0].Length / 2];
            col = 0;
            for (var j = 0; j < src[0].Length / 2; j++)
            {
                dstBitmap[i][j] = (short)(((int)src[row][col] + src[row][col + 1] + src[row + 1][col] + src[row + 1][col + 1]) >> 2);
                col += 2;
            }

            row += 2;
        }

        return dstBitmap;
    }
}

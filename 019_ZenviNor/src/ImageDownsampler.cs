internal sealed class ImageDownsampler : IShortMatrixFilter
{
    /// <summary>
    /// Expects rows of equal length. Each output cell is the mean of a 2×2 block, floored by the
    /// shift: 1+2+3+4 = 10, 10 &gt;&gt; 2 = 2. An odd row or column count drops the last one.
    /// </summary>
    public short[][] Transform(short[][] baseData)
    {
        int u, v;
        var ret = new short[baseData.Length / 2][];

        u = 0;

        for (var y = 0; y < baseData.Length / 2; y++)
        {
            ret[y] = new short[baseData[0].Length / 2];
            v = 0;

            for (var x = 0; x < baseData[0].Length / 2; x++)
            {
                ret[y][x] = (short)((baseData[u][v] + baseData[u][v + 1] + baseData[u + 1][v] + baseData[u + 1][v + 1]) >> 2);

                v += 2;
            }

            u += 2;
        }

        return ret;
    }

}

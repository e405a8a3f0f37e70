/// <summary>
/// 目前此工具类只支持创建2维数据.
/// </summary>
internal static class MatrixFactory
{
    /// <summary>
    /// Returns outCount separate rows, each a zero-filled float array of length innerCount; a
    /// negative count throws OverflowException.
    /// </summary>
    internal static float[][] CreateMatrix(int outCount, int innerCount)
    {
        float[][] ret = new float[outCount][];

        for (int oi = 0; oi < outCount; oi++)
        {
            ret[oi] = new float[innerCount];
        }

        return ret;
    }
}

/// <summary>
/// A one-dimensional lifting pass over 16-bit samples, done in place.
/// </summary>
internal sealed class WaveletLiftingFilter : IBufferWriter2
{
    /// <summary>
    /// Combines sample pairs within groups of <paramref name="lComp"/> samples and then averages neighbouring groups.
    /// </summary>
    /// <param name="data">Sample data.</param>
    /// <param name="off">Offset.</param>
    /// <param name="width">Number of samples.</param>
    /// <param name="lComp">Group length.</param>
    public void WriteSamples(short[] data, int off, int width, int lComp)
    {
        int start;
        int j;
        int i;
        int lastpixel;
        int roww;
        int rowp;
        // Any samples past the last full group of lComp are left untouched. With width 10 and
        // lComp 4, numGroups is 2 and the last two samples are not changed.
        int numGroups = width / lComp;
        int groupStep = lComp >> 1;
        int rowgs = numGroups >> 1;

        start = off;
        for (i = 0; i < numGroups; i++)
        {
            lastpixel = 0;
            // Each write to slot j reads slots 2j and 2j+1. Since j <= 2j, a slot is never
            // overwritten before it has been read.
            for (j = 0; j < groupStep; j++)
            {
                data[start + j] = (short)(data[start + lastpixel] + data[start + lastpixel + 1]);
                lastpixel += 2;
            }
            start += lComp;
        }

        start = off;
        rowp = off;
        // Each output group averages one group with the group lComp samples after it. The next
        // pair starts 2*lComp further on, so the output holds half as many groups.
        for (i = 0; i < rowgs; i++)
        {
            roww = 1;
            for (j = 0; j < groupStep; j++)
            {
                data[start + j] = (short)((data[rowp + j] + data[rowp + lComp + j] + roww) >> 2);
                // The rounding term alternates between 1 and 2 (1^3=2, 2^3=1), so the bias from
                // shifting right by 2 is balanced across neighbours. For example, 5 with +1 gives
                // 1, and 5 with +2 gives 1, while 6 with +2 gives 2.
                roww ^= 3;
            }
            start += lComp;
            rowp += lComp << 1;
        }
    }
}

/*
 * Holds a maximum degree of parallelism, starting at the processor count and rejecting any value
 * below one.
 */
using System;

internal sealed class ParallelSettings
{
    private int concurrency = Environment.ProcessorCount;

    public int GetMaxDegreeOfParallelism()
    {
        return concurrency;
    }

    public void SetMaxDegreeOfParallelism(int concurrency)
    {
        if (concurrency < 1)
        {
            throw new ArgumentOutOfRangeException(StringTable.GetString(1522787657));
        }

        this.concurrency = concurrency;
    }
}

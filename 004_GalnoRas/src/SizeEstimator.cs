/*
 * Records a stream's size in megabytes, plus an estimate of one progress step per started 20 MB,
 * with the shared UsageTracker.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class SizeEstimator : ComparisonBase
{
    protected readonly Dictionary<int, int> Relations = new Dictionary<int, int>();

    public SizeEstimator()
    {
    }

    public void UpdateSizeMetrics(Stream a)
    {
        double fileSizeInMb = a.Length / 1048576.0;
        UsageTracker.GetInstance().RecordDouble(fileSizeInMb);
        // Example: 45 MB gives 2.25, rounded up to 3; an empty stream gives 0.
        long progressCountEstimation = (long)Math.Ceiling(fileSizeInMb / 20.0);
        UsageTracker.GetInstance().RecordLong(progressCountEstimation);
    }
}

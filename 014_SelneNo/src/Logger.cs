/*
 * Reports usage figures to performance counters through the resource bridge, and maps values into
 * buckets of width 20.
 */
using System;

internal sealed class Logger
{
    internal static void LogMegabytes(long bytes)
    {
        if (bytes == 0L)
        {
            return;
        }

        try
        {
            double megabytes = bytes / 1048576.0;
            PerfCounters counters = PerfCounters.GetInstance();
            // Nothing is sent when the status is 0; other failures are rethrown with a decoded
            // prefix.
            if (Settings.GetStatus() != 0)
            {
                object[] args = new object[] { counters, (decimal)megabytes, true };
                Resources.GetBridgeInvoker().Invoke(Resources.OpenResource(), "#rOOs1,CU&", args);
            }
        }
        catch (Exception e)
        {
            throw new Exception(string.Concat(StringDecoder.DecodeString(312503392), e.Message));
        }
    }

    internal static int GetBucketIndex(double value)
    {
        // Values up to 20 map to bucket 1; 65 gives 45 / 20 = 2, so bucket 3.
        double shifted = value - 20d;
        if (shifted < 0d)
        {
            shifted = 0d;
        }

        int index = (int)(shifted / 20d);
        return index + 1;
    }

    internal static void LogDefault()
    {
        PerfCounters counters = PerfCounters.GetInstance();
        long amount = 1L;
        if (Settings.GetStatus() != 0)
        {
            object[] args = new object[] { counters, amount, true };
            Resources.GetBridgeInvoker().Invoke(Resources.OpenResource(), "(c=--1,CU$", args);
        }
    }
}

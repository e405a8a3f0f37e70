/*
 * Limits forced garbage collections. Each method collects only if at least 1000 ms of Stopwatch
 * time have passed since its own last run. The two timestamps are separate, so a recent
 * old-generation collection does not hold back a full one.
 */
using System.Diagnostics;

internal sealed class MemoryReclaimer
{
    private static long lastOldGenerationCollect;
    private static long lastFullCollect;

    public static void CollectOldGeneration()
    {
        if (GetMilliseconds() - lastOldGenerationCollect >= 1000L)
        {
            System.GC.Collect(2, System.GCCollectionMode.Default);
            lastOldGenerationCollect = GetMilliseconds();
        }
    }

    public static void CollectAll()
    {
        if (GetMilliseconds() - lastFullCollect >= 1000L)
        {
            System.GC.Collect();
            lastFullCollect = GetMilliseconds();
        }
    }

    private static long GetMilliseconds()
    {
        // Divides raw ticks by ticks per millisecond: a frequency of 10,000,000 gives 10,000 ticks
        // per ms.
        return Stopwatch.GetTimestamp() / (Stopwatch.Frequency / 1000L);
    }
}

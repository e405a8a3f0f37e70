/// <summary>
/// The garbage collector helper.
/// </summary>
internal sealed class MemoryCollector
{
    /// <summary>
    /// The time of the last gen2 collection.
    /// </summary>
    private static long lastFullCollection;

    /// <summary>
    /// The time of the last full collection.
    /// </summary>
    private static long lastCollection;

    /// <summary>
    /// Initializes a new instance of the <see cref="MemoryCollector"/> class.
    /// </summary>
    public MemoryCollector()
    {
    }

    /// <summary>
    /// Forces a gen2 garbage collection if enough time has passed since the last one.
    /// </summary>
    public static void CollectFullIfDue()
    {
        // The static fields are read and written without locks, so calls from several threads at
        // once can each trigger a collection.
        if (GetTimestamp() - lastFullCollection >= 1000)
        {
            System.GC.Collect(2);
            lastFullCollection = GetTimestamp();
        }
    }

    /// <summary>
    /// Forces a garbage collection if enough time has passed since the last one.
    /// </summary>
    public static void CollectIfDue()
    {
        if (GetTimestamp() - lastCollection >= 1000)
        {
            System.GC.Collect();
            lastCollection = GetTimestamp();
        }
    }

    /// <summary>
    /// Returns the "Stopwatch" timestamp in milliseconds.
    /// </summary>
    /// <returns>
    /// The <see cref="long" />.
    /// </returns>
    private static long GetTimestamp()
    {
        // Dividing by the ticks per millisecond turns raw ticks into milliseconds at any frequency.
        return System.Diagnostics.Stopwatch.GetTimestamp()/(System.Diagnostics.Stopwatch.Frequency/1000);
    }
}

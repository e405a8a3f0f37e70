/*
 * Holds static state shared by every thread (a counter and two flags) and a depth value kept per
 * thread, all behind plain getters and setters with no locking. The static constructor, ResetState
 * and ReadHandle each pass the loader stream and a fixed string key to the ResourceLoader host,
 * which does the actual work.
 */
using System;

internal sealed class GlobalState
{
    private static int counter;
    private static bool enabled;
    private static bool ready;

    /// <summary>
    /// ThreadStatic gives each thread its own copy, starting at 0, so a depth set on one thread is
    /// never seen by another.
    /// </summary>
    [ThreadStatic]
    private static int threadDepth;

    /// <summary>
    /// Runs once before the class is first used, so this host call comes before any static member
    /// is read or written.
    /// </summary>
    static GlobalState()
    {
        ResourceLoader.GetHost().d(ResourceLoader.GetStream(), "IO6?d,9e:@", null);
    }

    public GlobalState()
    {
    }

    internal static void ResetState()
    {
        ResourceLoader.GetHost().d(ResourceLoader.GetStream(), "]d>$N,9e:@", null);
    }

    internal static int ReadHandle()
    {
        // The host's result is narrowed to int by an explicit cast.
        return (int)ResourceLoader.GetHost().nbd(ResourceLoader.GetStream(), "_^6ZT,9e:@", null);
    }

    internal static int GetThreadDepth()
    {
        return threadDepth;
    }

    internal static void SetThreadDepth(int newValue)
    {
        threadDepth = newValue;
    }

    internal static int GetCounter()
    {
        return counter;
    }

    internal static void SetCounter(int newValue)
    {
        counter = newValue;
    }

    internal static bool IsEnabled()
    {
        return enabled;
    }

    internal static void SetEnabled(bool newValue)
    {
        enabled = newValue;
    }

    internal static bool IsReady()
    {
        return ready;
    }

    internal static void SetReady(bool newValue)
    {
        ready = newValue;
    }
}

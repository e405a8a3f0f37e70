/// <summary>
/// Holds a shared counter, two shared flags and a per-thread depth behind plain accessors. It also
/// runs three invoker calls on ResourceHost's resource stream, each keyed by a fixed string.
/// </summary>
internal sealed class RuntimeState
{
    private static int counter;
    private static bool enabled;
    private static bool active;
    /// <summary>
    /// ThreadStatic gives every thread its own depth, starting at 0; counter, enabled and active
    /// are shared by all threads without locking.
    /// </summary>
    [System.ThreadStatic]
    private static int threadDepth;

    /// <summary>
    /// The first invoker call runs once, before the type is first used.
    /// </summary>
    static RuntimeState()
    {
        ResourceHost.GetInvoker().mxt(ResourceHost.GetResourceStream(), "_Z'N3qtg-#", null);
    }

    public RuntimeState()
    {
    }

    internal static void ApplyDefaults()
    {
        ResourceHost.GetInvoker().mxt(ResourceHost.GetResourceStream(), "Jc>WGqtg-#", null);
    }

    internal static int ReadSettingInt()
    {
        return (int)ResourceHost.GetInvoker().d(ResourceHost.GetResourceStream(), "2u`dRqtg-#", null);
    }

    internal static int GetThreadDepth()
    {
        return threadDepth;
    }

    internal static void SetThreadDepth(int value)
    {
        threadDepth = value;
    }

    internal static int GetCounter()
    {
        return counter;
    }

    internal static void SetCounter(int value)
    {
        counter = value;
    }

    internal static bool IsEnabled()
    {
        return enabled;
    }

    internal static void SetEnabled(bool value)
    {
        enabled = value;
    }

    internal static bool IsActive()
    {
        return active;
    }

    internal static void SetActive(bool value)
    {
        active = value;
    }
}

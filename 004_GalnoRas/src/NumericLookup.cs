/// <summary>
/// Fetches two integers by invoking a loader target with fixed string keys and unboxing each result
/// to int.
/// </summary>
internal static class NumericLookup
{
    public static int ReadFirstValue()
    {
        return (int)ResourceLoader5.GetInvoker().Invoke(ResourceLoader5.GetTarget(), "4eJ@<R@'I*", null);
    }

    public static int ReadSecondValue()
    {
        return (int)ResourceLoader5.GetInvoker().Invoke(ResourceLoader5.GetTarget(), "=eD=XR@'I*", null);
    }
}

/// <summary>
/// Keeps one process-wide on/off flag in a static field, read by IsEnabled and written by
/// SetEnabled. It also returns a display name looked up by a numeric key through StringResolver.
/// </summary>
internal sealed class GlobalFlags
{
    private static bool _enabled;

    public static string GetDisplayName()
    {
        return StringResolver.Lookup(-1098466651);
    }

    internal static void SetEnabled(bool enabled)
    {
        _enabled = enabled;
    }

    internal static bool IsEnabled()
    {
        return _enabled;
    }
}

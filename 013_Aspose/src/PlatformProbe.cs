using System;

/// <summary>
/// Reports whether an optional runtime type can be resolved.
/// </summary>
internal static class PlatformProbe
{
    private static readonly bool available;

    static PlatformProbe()
    {
        try
        {
            // Any failure to resolve the type, including a load exception, counts as unavailable,
            // and the result is cached for the process.
            available = Type.GetType(StringTable.GetString(2013325107)) != null;
        }
        catch
        {
            available = false;
        }
    }

    public static bool IsAvailable() { return available; }
}

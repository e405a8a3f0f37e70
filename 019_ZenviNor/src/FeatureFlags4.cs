/// <summary>
/// Holds one static on/off flag shared by all callers; it is false until SetEnabled changes it.
/// </summary>
internal static class FeatureFlags4
{
    static bool enabled;

    public static bool IsEnabled()
    {
        return enabled;
    }

    public static void SetEnabled(bool value)
    {
        enabled = value;
    }
}

/// <summary>
/// Holds one static switch shared by SetEnabled and IsEnabled across all callers.
/// </summary>
internal sealed class FeatureFlags
{
    private static bool enabled;
    public static string GetDescription() => ResourceStrings2.GetString(-922964689);
    internal static void SetEnabled(bool value) => enabled = value;
    internal static bool IsEnabled() => enabled;
}

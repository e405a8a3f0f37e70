/// <summary>
/// Answers two feature-switch queries; each method returns false unconditionally.
/// </summary>
internal static class FeatureFlags4
{
    internal static bool IsLegacyModeEnabled()
    {
        return false;
    }

    internal static bool IsCompatibilityEnabled()
    {
        return false;
    }
}

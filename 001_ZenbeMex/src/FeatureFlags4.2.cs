/// <summary>
/// Reports legacy mode as off: IsLegacyMode returns false unconditionally.
/// </summary>
internal static class FeatureFlags4
{
    internal static bool IsLegacyMode()
    {
        return false;
    }
}

/// <summary>
/// Reports legacy mode as permanently off, because IsLegacyMode returns a constant false.
/// </summary>
internal static class FeatureFlags5
{
    internal static bool IsLegacyMode()
    {
        return false;
    }
}

/// <summary>
/// Reports legacy mode as off; IsLegacyMode returns false unconditionally.
/// </summary>
internal static class DisabledFeatures
{
    internal static bool IsLegacyMode()
    {
        return false;
    }
}

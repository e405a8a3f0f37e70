/// <summary>
/// Two internal switches, each of which always returns false.
/// </summary>
internal static class FeatureFlags
{
    internal static bool IsEnabledA()
    {
        return false;
    }

    internal static bool IsEnabledB()
    {
        return false;
    }
}

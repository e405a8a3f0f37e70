/// <summary>
/// Static on/off switch, true by default, shared through GetEnabled and SetEnabled.
/// </summary>
internal static class FeatureFlags3
{
    private static bool _GltfValidatorBugs = true;

    public static bool GetEnabled() => _GltfValidatorBugs;

    public static void SetEnabled(bool value)
    {
        _GltfValidatorBugs = value;
    }
}

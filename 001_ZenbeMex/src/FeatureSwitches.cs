/// <summary>
/// Reports a feature as unsupported: IsSupported takes no input, reads no state and always returns
/// false.
/// </summary>
internal static class FeatureSwitches {
    internal static bool IsSupported() {
        return false;
    }
}

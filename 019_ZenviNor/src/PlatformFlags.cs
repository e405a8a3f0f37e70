/// <summary>
/// Legacy mode is fixed to true, so IsPlatformSupported always returns false and never reaches the
/// RuntimeHelper.GetPlatform check.
/// </summary>
internal static class PlatformFlags
{
    public static bool IsPlatformSupported()
    {
        return CheckPlatformSupported();
    }

    public static bool IsLegacyMode()
    {
        return CheckLegacyMode();
    }

    private static bool CheckPlatformSupported()
    {
        if (IsLegacyMode())
        {
            return false;
        }

        return RuntimeHelper.GetPlatform() != 0;
    }

    private static bool CheckLegacyMode()
    {
        return true;
    }
}

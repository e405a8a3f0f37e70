/// <summary>
/// Derives every limit from the static factor of 2. Base and padded sizes are 2*2+1 = 5, tile size
/// is 20, buffer size is 80*20 = 1600 and capacity is 25*2*2 = 100; the Fits and IsUnder checks
/// compare a count to these with &lt;= or &lt;. TryAcquire returns true at once when IsLicensed
/// holds. Otherwise it counts calls in a static counter shared by all callers and returns true for
/// the first 100, then false. IsLicensed installs a BuildInfo when no AppInfo instance is set, then
/// evaluates both checks with a non-short-circuit |.
/// </summary>
internal static class CapacityLimits
{
    private static int attempts;
    private static int factor = 2;

    public static int GetBaseSize()
    {
        return 2 * factor + 1;
    }

    public static int GetPaddedSize()
    {
        return 2 * factor + 1;
    }

    public static int GetTileSize()
    {
        return 10 * factor;
    }

    public static int GetBufferSize()
    {
        return 80 * GetTileSize();
    }

    public static int GetCapacity()
    {
        return 25 * factor * factor;
    }

    public static bool FitsBaseSize(int count)
    {
        return count <= GetBaseSize();
    }

    public static bool FitsTileSize(int count)
    {
        return count <= GetTileSize();
    }

    public static bool IsUnderTileSize(int count)
    {
        return count < GetTileSize();
    }

    public static bool IsUnderBufferSize(int count)
    {
        return count < GetBufferSize();
    }

    public static bool FitsCapacity(int count)
    {
        return count <= GetPaddedSize();
    }

    public static bool IsUnderPaddedSize(int count)
    {
        return count < GetPaddedSize();
    }

    public static bool TryAcquire()
    {
        if (IsLicensed())
        {
            return true;
        }

        if (attempts < GetCapacity())
        {
            attempts++;
            return true;
        }

        return false;
    }

    public static void Reserve()
    {
    }

    public static bool IsLicensed()
    {
        if (AppInfo.GetInstance() == null)
        {
            AppInfo.SetInstance(new BuildInfo());
        }

        return new LicenseChecker().IsActivated() | RuntimeBridge.LoadConfig() == LogLevel.Enabled;
    }

    public static void Configure()
    {
        LicenseEngineProvider.GetDispatcher().Invoke(LicenseEngineProvider.GetStream(), "a>Pn41GU[;", null);
    }
}

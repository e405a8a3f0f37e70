/// <summary>
/// Holds a process-wide activation flag that Activate sets and nothing here clears, and builds a
/// version string from the app's full title and edition.
/// </summary>
internal sealed class LicenseState
{
    private static bool activated;

    public static string GetVersionString()
    {
        AppInfo info = AppInfo.GetInstance();
        return info?.GetFullTitle() + ResourceStrings.Get(844094847) + info?.Edition();
    }

    internal static void Activate()
    {
        activated = true;
    }

    internal static bool IsActivated()
    {
        return activated;
    }
}

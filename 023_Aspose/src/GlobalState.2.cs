/// <summary>
/// Static process-wide slots for the current AppConfig, version, source text and last update time.
/// </summary>
internal sealed class GlobalState
{
    public static AppConfig Current;

    public static string Version;

    public static string Source;

    public static System.DateTime LastUpdated;
}

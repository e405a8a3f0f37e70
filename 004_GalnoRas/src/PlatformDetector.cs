/// <summary>
/// Works out the running operating system once, in the static constructor. Both methods return the
/// stored result.
/// </summary>
internal static class PlatformDetector
{
    private static readonly bool isUnix;

    private static readonly bool isWindows;

    static PlatformDetector()
    {
        System.PlatformID platform = System.Environment.OSVersion.Platform;
        // PlatformID value 128 counts as Unix, along with Unix and MacOSX.
        isUnix = platform == System.PlatformID.Unix || platform == System.PlatformID.MacOSX || (int)platform == 128;
        // Any other platform ID, such as Xbox, leaves both flags false.
        isWindows = platform == System.PlatformID.Win32S || platform == System.PlatformID.Win32Windows || platform == System.PlatformID.Win32NT || platform == System.PlatformID.WinCE;
    }

    public static bool IsUnixPlatform()
    {
        return isUnix;
    }

    public static bool IsWindowsPlatform()
    {
        return isWindows;
    }
}

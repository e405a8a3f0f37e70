/*
 * Maps the running OS platform to a PlatformKind2: the Windows family goes to Windows, MacOSX to
 * MacOS, and Unix, Xbox and any other value to Unix.
 */
using System;

internal static class PlatformDetector
{
    public static PlatformKind2 GetPlatformKind() => Environment.OSVersion.Platform switch
    {
        PlatformID.Win32NT => PlatformKind2.Windows,
        PlatformID.Win32S or PlatformID.Win32Windows or PlatformID.WinCE => PlatformKind2.Windows,
        PlatformID.Unix or PlatformID.Xbox => PlatformKind2.Unix,
        PlatformID.MacOSX => PlatformKind2.MacOS,
        var _ => PlatformKind2.Unix,
    };
}

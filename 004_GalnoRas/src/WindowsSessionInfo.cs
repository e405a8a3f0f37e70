/*
 * Works out once, in the static constructor, whether Windows is NT 6.0 or later and whether the
 * process runs outside session 0. Both answers are then read from cached fields.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;

internal static class WindowsSessionInfo
{
    private static readonly bool isVistaOrLater;
    private static readonly bool isUserSession;

    static WindowsSessionInfo()
    {
        OperatingSystem osVersion = Environment.OSVersion;
        isVistaOrLater = (osVersion.Platform == PlatformID.Win32NT) && (osVersion.Version >= new Version(6, 0));
        // Before NT 6.0, isUserSession keeps its default of false, and any exception during
        // detection also gives false.
        if (IsWindowsVistaOrLater())
        {
            try
            {
                bool flag = DetectUserSession(osVersion);

                isUserSession = flag;
            }
            catch // We never want this method to throw an exception.
            {
                isUserSession = false;
            }
        }
    }
    public static bool IsWindowsVistaOrLater() => isVistaOrLater;

    public static bool IsUserSession() => isUserSession;

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static bool DetectUserSession(OperatingSystem version)
    {
        // Only NT reaches this method, so the first test is false here. Version 6.2.9200 or later
        // counts as a user session regardless; on 6.1, session 0 gives false and session 1 gives
        // true.
        return
            (version.Platform != PlatformID.Win32NT) ||
            (version.Version >= new Version(6, 2, 9200)) ||
            Process.GetCurrentProcess().SessionId != 0;
    }
}

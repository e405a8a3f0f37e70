/*
 * Computes two flags once, in the static constructor, and exposes them through IsWindowsNt and
 * IsRemoteSession. The first is true for Win32NT at version 6.0 or later. Only then does
 * DetectRemoteSession run, and if it throws, the second flag is false; on any other platform it
 * also stays false.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;

internal static class WindowsVersionCheck
{
    private static readonly bool isWindowsNt;
    private static readonly bool isRemoteSession;
    static WindowsVersionCheck()
    {
        var platform = Environment.OSVersion;

        isWindowsNt = platform.Platform == PlatformID.Win32NT && platform.Version >= new Version(6, 00);

        if (IsWindowsNt())
        {
            try
            {
                bool remote = DetectRemoteSession(platform);
                isRemoteSession = remote;
            }
            catch
            {
                isRemoteSession = false;
            }
        }
    }

    public static bool IsWindowsNt()
    {
        return isWindowsNt;
    }

    public static bool IsRemoteSession()
    {
        return isRemoteSession;
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    private static bool DetectRemoteSession(OperatingSystem platform)
    {
        //<--Нет необходимости в проверке на null, т.к. платформа уже проверена на Win32NT
        if (platform.Platform == PlatformID.Win32NT && (platform.Version < new Version(6, 2, 9200)))
        {
            int sid = Process.GetCurrentProcess().SessionId;
            if (sid == 0)
            {
                return false;
            }
        }

        return true;
    }
}

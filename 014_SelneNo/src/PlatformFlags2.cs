/*
 * Platform checks computed once at class initialisation and then served from static fields. The OS
 * platform ID is sorted into Windows, macOS or Unix. The POSIX and non-Windows flags are both true
 * for anything not Windows. The reserved flag is always false. The environment flag compares one
 * environment variable with a fixed value.
 */
using System;

internal static partial class PlatformFlags2
{
    private static readonly bool posixPlatform = PlatformFlags2.DetectPosixPlatform();
    private static readonly bool nonWindowsPlatform = PlatformFlags2.DetectNonWindowsPlatform();
    private static readonly bool reservedFlag = PlatformFlags2.DetectReservedFlag();
    private static readonly bool environmentFlag = PlatformFlags2.DetectEnvironmentFlag();

    public static bool IsPosixPlatform() => PlatformFlags2.posixPlatform;

    public static bool IsNonWindowsPlatform() => PlatformFlags2.nonWindowsPlatform;

    public static bool IsReservedFlag() => PlatformFlags2.reservedFlag;

    public static bool HasEnvironmentFlag() => PlatformFlags2.environmentFlag;

    private static bool DetectPosixPlatform() => PlatformFlags2.GetPlatformKind() != PlatformFlags2.PlatformKind.Windows;

    private static bool DetectNonWindowsPlatform() => PlatformFlags2.GetPlatformKind() != PlatformFlags2.PlatformKind.Windows;

    private static bool DetectReservedFlag() => false;

    private static PlatformFlags2.PlatformKind GetPlatformKind()
    {
        switch (Environment.OSVersion.Platform)
        {
            case PlatformID.Win32S:
            case PlatformID.Win32Windows:
            case PlatformID.Win32NT:
            case PlatformID.WinCE:
                return PlatformFlags2.PlatformKind.Windows;
            case PlatformID.MacOSX:
                return PlatformFlags2.PlatformKind.MacOS;
            // Unix and every other unlisted platform ID count as Unix.
            default:
                return PlatformFlags2.PlatformKind.Unix;
        }
    }

    /// <summary>
    /// Uses ordinal, case-sensitive string equality.
    /// </summary>
    private static bool DetectEnvironmentFlag() => Environment.GetEnvironmentVariable(StringTable.GetString(1523533038)) == StringTable.GetString(1523533005);
}

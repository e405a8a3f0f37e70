/*
 * Classifies the running OS once, in the static constructor, as Unix-like or Windows from
 * Environment.OSVersion.Platform, and caches both flags.
 */
using System;

internal static class PlatformInfo
{
	private static readonly bool isUnix;
	private static readonly bool isWindows;
	static PlatformInfo()
	{
		PlatformID platform = System.Environment.OSVersion.Platform;
		isUnix = platform == PlatformID.Unix || platform == PlatformID.MacOSX || (int) platform == 128;
		isWindows = platform == PlatformID.Win32S || (platform == PlatformID.Win32Windows || platform == PlatformID.Win32NT) || platform == PlatformID.WinCE;
	}
	public static bool IsUnix()
	{
		return isUnix;
	}
	public static bool IsWindows()
	{
		return isWindows;
	}
}

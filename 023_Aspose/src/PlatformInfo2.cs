/*
 * Tells callers whether the process runs on an OS other than Windows, worked out once during
 * static initialization; the class also exposes a flag fixed at false.
 */
using System;
using System.Runtime.InteropServices;

internal static partial class PlatformInfo2
{
  private static readonly bool defaultFlag = false;
  private static readonly bool isNotWindows = ComputeIsNotWindows();
  public static bool GetDefaultFlag()
  {
    return defaultFlag;
  }
  public static bool IsNotWindows()
  {
    return isNotWindows; }
  private static bool ComputeIsNotWindows()
  {
    return GetPlatformKind() != PlatformKind.Windows;
  }
  private static PlatformKind GetPlatformKind()
  {
    // macOS is checked first through RuntimeInformation, and only then does the PlatformID switch
    // decide.
    if (RuntimeInformation.IsOSPlatform(OSPlatform.OSX))
    {
      return PlatformKind.MacOS;
    }
    switch (System.Environment.OSVersion.Platform)
    {
      case System.PlatformID.Win32S:
      case System.PlatformID.Win32Windows:
      case System.PlatformID.Win32NT:
      case System.PlatformID.WinCE:
        return PlatformKind.Windows;
      case System.PlatformID.MacOSX:
        return PlatformKind.MacOS;
      // Any other PlatformID, Unix included, counts as Unix and therefore as not Windows.
      default:
        return PlatformKind.Unix;
    }
}
}

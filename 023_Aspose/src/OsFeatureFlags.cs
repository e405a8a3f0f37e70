using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;


/// <summary>
/// Provides helper methods for OS versions.
/// </summary>
internal static class OsFeatureFlags
{
  /// <summary>
  /// An indicator of whether the current operating system is Windows NT 6.0 or later.
  /// </summary>
  private static readonly bool isWindowsNt6;

  /// <summary>
  /// An indicator of whether the current process runs outside session zero on systems older than Windows 8.
  /// </summary>
  private static readonly bool isSessionSupported;

  static OsFeatureFlags()
  {
    var env = Environment.OSVersion;

    // Version 6.0 on the NT platform is the threshold; the session check is made only past it and
    // otherwise stays false.
    isWindowsNt6 = env.Platform == PlatformID.Win32NT && env.Version >= new Version(6, 0);
    if (IsWindowsNt6()) {
      // Any failure while reading the session, such as a denied process query, leaves the flag
      // false instead of letting the static constructor throw.
      try {
        isSessionSupported = IsOutsideSessionZero(env);
      }
      catch {
        isSessionSupported = false;
      }
    }
  }

  /// <summary>
  /// Checks if the current operating system is Windows NT 6.0 or later.
  /// </summary>
  public static bool IsWindowsNt6()
  {
    return isWindowsNt6;
  }

  /// <summary>
  /// Checks if the current process session is supported.
  /// </summary>
  public static bool IsSessionSupported()
  {
    return isSessionSupported;
  }

  /// <summary>
  /// Determines if the current process is outside session zero on systems older than Windows 8.
  /// </summary>
  /// <returns>
  /// False, if the current process runs in session zero on such a system; otherwise, true.
  /// </returns>
  [MethodImpl(MethodImplOptions.NoInlining)]
  private static bool IsOutsideSessionZero(OperatingSystem env)
  {
    // Builds below 6.2.9200 that run in session zero report false; any other system, or any other
    // session, reports true.
    if (env.Platform == PlatformID.Win32NT
      && env.Version < new Version(6, 2, 9200)
      && Process.GetCurrentProcess().SessionId == 0) {
      return false;
    }

    return true;
  }
}

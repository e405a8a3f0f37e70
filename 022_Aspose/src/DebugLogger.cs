/*
 * Provides an empty LogDebug hook; the Conditional attribute removes calls to it unless DEBUG is
 * defined.
 */
using System.Diagnostics;

internal sealed class DebugLogger
{
  public DebugLogger()
  {
  }

  [Conditional("DEBUG")]
  public static void LogDebug(string message)
  {
  }
}

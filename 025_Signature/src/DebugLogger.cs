/*
 * Log has an empty body, and Conditional("DEBUG") drops its calls from non-DEBUG builds.
 */
using System.Diagnostics;

/// <summary>
/// Отладочный журнал
/// </summary>
internal sealed class DebugLogger
{
    public DebugLogger()
    {
    }

    [Conditional("DEBUG")]
    public static void Log(string message)
    {
    }
}

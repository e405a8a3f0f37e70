/*
 * WriteDebug has an empty body; calls to it compile only under DEBUG.
 */
using System.Diagnostics;

internal sealed class DebugLog
{
    public DebugLog()
    {
    }

    [Conditional("DEBUG")]
    public static void WriteDebug(string message)
    {
    }
}

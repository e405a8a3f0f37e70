/*
 * Trace calls are compiled away outside DEBUG builds, and the body is empty even in DEBUG.
 */
using System.Diagnostics;

internal sealed class DebugTrace2
{
    [Conditional("DEBUG")]
    public static void Trace(string message)
    {
    }
}

/*
 * Holds two strings set at construction. DebuggerBrowsableState.Never hides both fields from the
 * debugger's variable views.
 */
using System.Diagnostics;

internal sealed class StringPair
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string first;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string second;

    internal StringPair(string first, string second)
    {
        this.first = first;
        this.second = second;
    }
}

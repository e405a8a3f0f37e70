/*
 * Plain value pair holding a string and an integer count, with both fields hidden from the
 * debugger view.
 */
using System.Diagnostics;

internal struct TextCount
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public string Text;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Count;

    public TextCount(string text, int count)
    {
        Text = text;
        Count = count;
    }
}

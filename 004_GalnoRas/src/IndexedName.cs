/*
 * Parse exception carrying an optional integer index, which GetIndex returns as -1 when the
 * message-only constructor was used.
 */
using System.Diagnostics;

internal sealed class IndexedName : ParseException2
{
    public IndexedName(string message) : base(message)
    {
        this.index = -1;
    }

    public IndexedName(string message, int index) : base(message)
    {
        this.index = index;
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int index;

    public int GetIndex()
    {
        return this.index;
    }
}

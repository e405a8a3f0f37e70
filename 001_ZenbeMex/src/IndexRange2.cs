/*
 * Adds start and end indices to the width and spacing that BorderEventArgs holds. The copy
 * constructor reads all four from another instance, and the setters are internal while the getters
 * are public. No ordering between start and end is enforced.
 */
using System.Diagnostics;

internal sealed class IndexRange2 : BorderEventArgs
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int start;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int end;

    public IndexRange2()
    {
    }

    public IndexRange2(int width, int spacing, int start, int end) : base(width, spacing)
    {
        this.SetStart(start);
        this.SetEnd(end);
    }

    public IndexRange2(IndexRange2 other) : this(other.GetWidth(), other.GetSpacing(), other.Start(), other.End())
    {
    }

    public int Start()
    {
        return this.start;
    }

    internal void SetStart(int value)
    {
        this.start = value;
    }

    public int End()
    {
        return this.end;
    }

    internal void SetEnd(int value)
    {
        this.end = value;
    }
}

/*
 * Immutable value that holds a start, an end and a count for a longest-common-subsequence match.
 * The hasValue flag tells a constructed segment apart from the default struct value.
 */
using System.Diagnostics;

internal struct LcsSegment
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly bool hasValue;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly int start;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly int end;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly int count;

    /// <summary>
    /// This constructor is the only place that sets hasValue to true, so default(LcsSegment)
    /// reports no value.
    /// </summary>
    internal LcsSegment(int start, int end, int count)
    {
        this.hasValue = true;
        this.start = start;
        this.end = end;
        this.count = count;
    }

    internal bool HasValue()
    {
        return this.hasValue;
    }

    internal int GetStart()
    {
        return this.start;
    }

    internal int GetEnd()
    {
        return this.end;
    }

    internal int GetCount()
    {
        return this.count;
    }

    public override string ToString()
    {
        if (this.HasValue())
        {
            // For example, start 3, end 7 and count 2 print as "LCS (3, 7 x2)".
            return string.Format("LCS ({0}, {1} x{2})", this.GetStart(), this.GetEnd(), this.GetCount());
        }
        return "LCS (-)";
    }
}

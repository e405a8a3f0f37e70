/*
 * Holds a start and an end DelegateFactories, a middle MemberWriter and a tag array as one
 * immutable value; the constructor sets all four and getters expose them. The DebuggerBrowsable
 * attributes hide the fields and both properties from debugger variable views.
 */
using System.Diagnostics;

internal readonly struct SegmentParts
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal readonly string[] tags;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly DelegateFactories start;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly MemberWriter middle;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly DelegateFactories end;

    internal SegmentParts(DelegateFactories _start, MemberWriter _middle, DelegateFactories _end, string[] _tags)
    {
        start = _start;
        middle = _middle;
        end = _end;
        tags = _tags;
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public DelegateFactories Start
    {
        get { return start; }
    }

    public MemberWriter GetMiddle()
    {
        return middle;
    }

    public DelegateFactories GetEnd()
    {
        return end;
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public ReadOnlyBuffer<string> TagList
    {
        // Converts the stored array to ReadOnlyBuffer<string> on each read.
        get { return (ReadOnlyBuffer<string>)tags; }
    }
}

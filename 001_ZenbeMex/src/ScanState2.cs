/// <summary>
/// Mutable value type holding one scanned item: a kind character, a BidiClass, start and length,
/// and escaped and complete flags, each behind a getter and setter. The getters are readonly so
/// they can run on readonly instances without defensive copies. Because it is a struct, assignment
/// copies it, and a setter changes only the copy it is called on.
/// </summary>
internal struct ScanState2
{
    private char kind;
    private BidiClass bidiClass;
    private int start;
    private int length;
    private bool escaped;
    private bool complete;

    internal readonly char GetKind()
    {
        return kind;
    }

    internal void SetKind(char value)
    {
        kind = value;
    }

    internal readonly BidiClass GetValue()
    {
        return bidiClass;
    }

    internal void SetValue(BidiClass value)
    {
        bidiClass = value;
    }

    internal readonly int GetStart()
    {
        return start;
    }

    internal void SetStart(int value)
    {
        start = value;
    }

    internal readonly int GetLength()
    {
        return length;
    }

    internal void SetLength(int value)
    {
        length = value;
    }

    internal readonly bool IsEscaped()
    {
        return escaped;
    }

    internal void SetEscaped(bool value)
    {
        escaped = value;
    }

    internal readonly bool IsComplete()
    {
        return complete;
    }

    internal void SetComplete(bool value)
    {
        complete = value;
    }

    public override string ToString()
    {
        return string.Format(StringTable2.Lookup(-2077002959), GetKind(), GetValue(), GetStart(), GetLength());
    }
}

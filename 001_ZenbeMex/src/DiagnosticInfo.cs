/// <summary>
/// Holds a record of integer fields: kind and offset come from the constructor, the rest start at
/// zero or null until set. ToString joins offset, kind, length, count and flags with looked-up
/// labels between them, and leaves out the values array.
/// </summary>
internal sealed class DiagnosticInfo
{
    public int offset;
    public int kind;
    public int length;
    public int count;
    public int[] values;
    public int flags;

    public DiagnosticInfo(int kind, int offset)
    {
        this.kind = kind;
        this.offset = offset;
    }

    public override string ToString()
    {
        return StringTable2.Lookup(-2076499656) + offset.ToString()
            + StringTable2.Lookup(-2076499670) + kind.ToString()
            + StringTable2.Lookup(-2076499675) + length.ToString()
            + StringTable2.Lookup(-2076506120) + count.ToString()
            + StringTable2.Lookup(-2076499632) + flags.ToString()
            + StringTable2.Lookup(-2076507139);
    }
}

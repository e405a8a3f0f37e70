/// <summary>
/// Holds six arrays of section kinds, table kinds, flags, counts, offsets and lengths behind
/// getters and setters. Each starts as an empty array, so reads before any set return zero-length
/// arrays rather than null; setters store the given reference with no copy or length check, and
/// getters hand back that same array, so writes through it change this object's contents.
/// </summary>
internal sealed class TableDataSet{
    private CodeKind[] sections = new CodeKind[0];
    private ChannelKind[] tables = new ChannelKind[0];
    private bool[] flags = new bool[0];
    private int[] counts = new int[0];
    private int[] offsets = new int[0];
    private int[] lengths = new int[0];

    internal CodeKind[] GetSections()
    {
        return sections;
    }

    internal void SetSections(CodeKind[] value)
    {
        sections = value;
    }

    internal ChannelKind[] GetTables()
    {
        return tables;
    }

    internal void SetTables(ChannelKind[] value)
    {
        tables = value;
    }

    internal bool[] GetFlags() {
        return flags;
    }

    internal void SetFlags(bool[] value) {
        flags = value;
    }

    internal int[] GetCounts() {
        return counts;
    }

    internal void SetCounts(int[] value) {
        counts = value;
    }

    internal int[] GetOffsets() {
        return offsets;
    }

    internal void SetOffsets(int[] value) {
        offsets = value;
    }

    internal int[] GetLengths() {
        return lengths;
    }

    internal void SetLengths(int[] value) {
        lengths = value;
    }
}

/// <summary>
/// A record at a file offset that holds a list of IndexedEntry2, starting empty; GetCount and
/// GetEntry read it, and List indexing throws ArgumentOutOfRangeException for a bad index. Range2
/// pairs a start value with an end value.
/// </summary>
internal sealed class GlyphList : RecordBase
{
    private System.Collections.Generic.List<IndexedEntry2> entries;
    internal GlyphList(long offset) : base(offset)
    {
        this.entries = new System.Collections.Generic.List<IndexedEntry2>();
    }
    public int GetCount()
    {
        return this.entries.Count;
    }
    public IndexedEntry2 GetEntry(int index)
    {
        return this.entries[index];
    }
    private sealed class Range2
    {
        public ushort Start;
        public ushort End;
        public Range2(ushort start, ushort end)
        {
            this.Start = start;
            this.End = end;
        }
    }
}

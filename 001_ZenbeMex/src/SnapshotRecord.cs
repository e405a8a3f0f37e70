/// <summary>
/// Plain value record holding handles, dimensions, a step kind, offset, length, capacity, flags and
/// a tag.
/// </summary>
internal struct SnapshotRecord
{
    public nint Handle;
    public nint Parent;
    public int Width;
    public int Height;
    public StepKind Kind;
    public long Offset;
    public long Length;
    public long Capacity;
    public int Flags;
    public int Tag;

    /// <summary>
    /// Formats only Parent, Width, Height and Kind; the other fields do not appear in the text.
    /// </summary>
    public override string ToString() { return string.Format(StringTable2.Lookup(-2077901766), this.Parent, this.Width, this.Height, this.Kind); }
}

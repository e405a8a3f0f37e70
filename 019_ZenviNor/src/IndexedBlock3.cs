/// <summary>
/// Block that adds an integer level to the ImageBlock3 state. The two constructors differ only in
/// whether a Color5 is passed to SetTransform. Each copy or clone method copies the base state and
/// then the level. CopyStateTo and the first clone method use CopyInto, while CopyStateDeepTo and
/// Clone use CopyExtendedInto. Both clone methods first build a new block from level, Index, Count,
/// Data and belc.
/// </summary>
internal sealed class IndexedBlock3 : ImageBlock3
{
    internal int level;

    public IndexedBlock3(int value, int index, int count, byte[] data)
        : base(index, count, data)
    {
        this.level = value;
    }

    public IndexedBlock3(
        int value,
        int index,
        int count,
        byte[] data,
        Color5 color)
        : base(index, count, data)
    {
        this.level = value;
        this.SetTransform(color);
    }

    public int GetLevel()
    {
        return this.level;
    }

    public void SetLevel(int value)
    {
        this.level = value;
    }

    internal void CopyStateTo(IndexedBlock3 value)
    {
        base.CopyInto(value);
        value.level = this.level;
    }

    internal void CopyStateDeepTo(IndexedBlock3 value)
    {
        base.CopyExtendedInto(value);
        value.level = this.level;
    }

    public override SpatialShape __n42d7d8669ee742fdec15f7dc()
    {
        IndexedBlock3 value = new IndexedBlock3(this.level, this.Index, this.Count, this.Data, this.belc);
        base.CopyInto(value);
        return value;
    }

    public override object Clone()
    {
        IndexedBlock3 value = new IndexedBlock3(this.level, this.Index, this.Count, this.Data, this.belc);
        base.CopyExtendedInto(value);
        return value;
    }
}

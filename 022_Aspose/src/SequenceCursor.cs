/// <summary>
/// Tracks a position in an OffsetItemStack together with a limit. Advance adds one to the index and
/// then sets the limit to the source's offset at the new index; for example, advancing from index 2
/// reads GetOffset(3). The public setters allow any index or limit without checks.
/// </summary>
internal sealed class SequenceCursor
{
    private OffsetItemStack source;

    private int index;

    private int limit;

    public SequenceCursor(OffsetItemStack source, int index, int limit)
    {
        this.SetSource(source);
        this.SetIndex(index);
        this.SetLimit(limit);
    }

    public int GetLimit()
    {
        return limit;
    }

    public void SetLimit(int value)
    {
        limit = value;
    }

    public int GetIndex()
    {
        return index;
    }

    public void SetIndex(int value)
    {
        index = value;
    }

    public OffsetItemStack GetSource()
    {
        return source;
    }

    public void SetSource(OffsetItemStack value)
    {
        source = value;
    }

    public void Advance()
    {
        this.SetIndex(this.GetIndex() + 1);
        this.SetLimit(this.GetSource().GetOffset(this.GetIndex()));
    }
}

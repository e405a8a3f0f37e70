/// <summary>
/// Holds a name, an index and its owning SegmentBitReader, all set in the constructor with no
/// setters, so an entry never changes.
/// </summary>
internal sealed class SymbolEntry2
{
    private string name;
    private int index;
    private SegmentBitReader owner;

    public SymbolEntry2(string name, int index, SegmentBitReader owner)
    {
        this.owner = owner;
        this.index = index;
        this.name = name;
    }

    public string GetName()
    {
        return name;
    }

    public int GetIndex()
    {
        return index;
    }

    public SegmentBitReader GetOwner()
    {
        return owner;
    }
}

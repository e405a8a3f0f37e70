/// <summary>
/// Immutable reference that either wraps a cfb source, with index −1 and isIndexed false, or
/// carries an index and flag with a null source; the getters return these fields unchanged.
/// </summary>
internal sealed class SeriesRef
{
    protected readonly cfb source;

    protected readonly int index;

    protected readonly bool isIndexed;

    public SeriesRef(cfb source)
    {
        this.source = source;
        this.index = -1;
        this.isIndexed = false;
    }

    public SeriesRef(int index, bool isIndexed)
    {
        this.source = null;
        this.index = index;
        this.isIndexed = isIndexed;
    }

    public cfb GetSource()
    {
        return this.source;
    }

    public int GetIndex()
    {
        return this.index;
    }

    public bool IsIndexed()
    {
        return this.isIndexed;
    }
}

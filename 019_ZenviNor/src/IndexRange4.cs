internal sealed partial class IndexRange4
{
    /// <summary>
    /// Stores the three values as given, with no range or null checks, and the getters return them
    /// unchanged.
    /// </summary>
    public IndexRange4(int index, int length, SourceData source)
    {
        this.index = index;
        this.length = length;
        this.source = source;
    }

    public int GetIndex()
    {
        return this.index;
    }

    public int GetLength()
    {
        return this.length;
    }
    public SourceData GetSource()
    {
        return this.source;
    }

    int index;
    int length;
    SourceData source;
}

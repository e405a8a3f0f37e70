/// <summary>
/// A WhipReader whose index starts at -1, meaning unset. While it is unset, ResolveIndex returns
/// the overridable GetDefaultIndex, which is 0 here. Render calls ReadFrom with true.
/// </summary>
internal class IndexedItem5 : WhipReader
{
    private int fIndex = -1;

    /// <summary>
    /// Constructor.
    /// </summary>
    public IndexedItem5() { }

    public int ResolveIndex()
    {
        if (fIndex == -1)
        {
            return GetDefaultIndex();
        }
        return fIndex;
    }

    public virtual int GetDefaultIndex() { return 0; }

    public void Render(IWhipDataReader reader) { ReadFrom(reader, true); }
}

/// <summary>
/// An exception that carries an index alongside the base exception's line number. Both values
/// appear in its ToString text.
/// </summary>
internal class IndexedItem : ReferenceResolutionException
{
    private int index;

    public IndexedItem(int a, ICounterState b)
        : base(b)
    {
        index = a;
    }

    public int GetIndex()
    {
        return index;
    }

    public void SetIndex(int a)
    {
        index = a;
    }

    public override string ToString()
    {
        // The text is assembled from three resource strings placed around the line number and the
        // index.
        return ResourceStrings2.GetString(-923329359) + GetLineNumberValue().ToString() + ResourceStrings2.GetString(-923329295) + index.ToString() + ResourceStrings2.GetString(-923333629);
    }
}

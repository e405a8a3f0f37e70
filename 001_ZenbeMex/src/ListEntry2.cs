/// <summary>
/// Represents an entry holding an index and a text value.
/// </summary>
internal sealed class ListEntry2 : ListEntryBase
{
    public ListEntry2(EntryContext owner, int IndexInCollection, string noteLocation) : base(owner)
    {
        mIndexInCollection = IndexInCollection;
        mLocation = noteLocation;
    }
    
    /// <summary>
    /// Returns the index of the entry.
    /// </summary>
    public int GetIndex()
    {
        return mIndexInCollection;
    }
    
    /// <summary>
    /// Returns true if the entry has an index, and false otherwise.
    /// </summary>
    public bool HasIndex()
    {
        // A negative index such as -1 means the entry has no index.
        return GetIndex() >= 0;
    }
    
    /// <summary>
    /// Returns the text of the entry.
    /// </summary>
    public string GetText()
    {
        return mLocation;
    }
    
    /// <summary>
    /// Entries are always terminal.
    /// </summary>
    public override bool IsTerminal { get { return true; } }

    private readonly int mIndexInCollection;
    private readonly string mLocation;
}

/// <summary>
/// Enumerates strings and adds, removes, counts, joins and indexes them by position.
/// </summary>
internal interface IStringList2 : System.Collections.Generic.IEnumerable<string>, System.Collections.IEnumerable
{
    string JoinedValues();
    long ItemCount();

    /// <summary>
    /// IndexerName gives the indexer the name Entry for other .NET languages, while C# callers
    /// still use list[i].
    /// </summary>
    [System.Runtime.CompilerServices.IndexerName("Entry")]
    string this[int index]
    {
        get;
    }

    void RemoveName(string name);
    void AddName(string name);
}

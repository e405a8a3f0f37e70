/// <summary>
/// Stores NameValuePair items in a CollectionBase, and the indexer casts each stored item back to
/// NameValuePair.
/// </summary>
internal sealed class EntryCollection9 : System.Collections.CollectionBase
{
    public NameValuePair this[int index]
    {
        get
        {
            return (NameValuePair)List[index];
        }

        set
        {
            List[index] = value;
        }
    }

    public void Add(NameValuePair item)
    {
        List.Add(item);
    }
}

/// <summary>
/// Mutable holder for an EntryCollection4, a long offset and a string name, each with a get/set
/// pair. The info field starts as a new collection, while the offset is 0 and the name is null
/// until they are set.
/// </summary>
internal sealed class EntryRecord
{
    private EntryCollection4 info;
    private long localOffset;
    private string key;

    public EntryRecord()
    {
        info = new EntryCollection4();
    }

    public EntryCollection4 GetInfo()
    {
        return info;
    }

    public void SetInfo(EntryCollection4 a)
    {
        info = a;
    }

    public long GetOffset()
    {
        return localOffset;
    }

    public void SetOffset(long a)
    {
        localOffset = a;
    }

    public string GetName()
    {
        return key;
    }

    public void SetName(string a)
    {
        key = a;
    }
}

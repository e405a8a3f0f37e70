/// <summary>
/// Holds a payload collection, a length and a name through plain accessors. The payload starts as
/// an empty collection, the length as zero and the name as null.
/// </summary>
internal sealed class SourceInfo
{
    private ItemCollection payload;
    private long length;
    private string name;

    public SourceInfo()
    {
        payload = new ItemCollection();
    }

    public ItemCollection GetPayload()
    {
        return payload;
    }

    public void SetPayload(ItemCollection value)
    {
        payload = value;
    }

    public long GetLength()
    {
        return length;
    }

    public void SetLength(long value)
    {
        length = value;
    }

    public string GetName()
    {
        return name;
    }

    public void SetName(string value)
    {
        name = value;
    }
}

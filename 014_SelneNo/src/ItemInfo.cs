/// <summary>
/// Holder pairing a long offset with a name; they start as 0 and null until set.
/// </summary>
internal sealed class ItemInfo
{
    private long offset;
    private string name;

    public long GetOffset()
    {
        return offset;
    }

    public void SetOffset(long value)
    {
        offset = value;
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

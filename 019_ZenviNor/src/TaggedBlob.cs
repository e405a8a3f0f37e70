/// <summary>
/// Holds a count and a byte array payload in plain fields; the setters store their arguments as
/// given, without checks.
/// </summary>
internal sealed class TaggedBlob : BlockRecordBase
{
    int count;

    byte[] payload;

    public int GetCount()
    {
        return count;
    }

    public void SetCount(int savedColumnWidth)
    {
        count = savedColumnWidth;
    }

    public byte[] GetPayload()
    {
        return payload;
    }

    public void SetPayload(byte[] data)
    {
        payload = data;
    }
}

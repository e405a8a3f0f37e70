/// <summary>
/// Holds an integer id, a byte array payload, a long timestamp and an int length for a MessageBase
/// subclass, each read and set through its own method pair that stores the given value unchecked.
/// </summary>
internal sealed class DataChunk2 : MessageBase
{
    private int id;
    private byte[] payload;
    private long timestamp;
    private int length;
    public int Id()
    {
        return id;
    }

    public void SetId(int value)
    {
        id = value;
    }

    public byte[] Payload()
    {
        return payload;
    }

    public void SetPayload(byte[] value)
    {
        payload = value;
    }

    public long Timestamp()
    {
        return timestamp;
    }

    public void SetTimestamp(long value)
    {
        timestamp = value;
    }

    public int Length()
    {
        return length;
    }

    public void SetLength(int value)
    {
        length = value;
    }
}

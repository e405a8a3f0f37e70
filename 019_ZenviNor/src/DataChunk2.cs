/// <summary>
/// Holds one chunk record: an int offset and length, short flags and a byte payload, each with a
/// plain getter and setter. The setters store values as given, and the payload array is kept by
/// reference, not copied.
/// </summary>
internal sealed class DataChunk2
{
    int _offset;
    int _length;
    short _flags;
    byte[] _payload;
    public int GetOffset()
    {
        return this._offset;
    }
    public void SetOffset(int value)
    {
        this._offset = value;
    }
    public int GetLength()
    {
        return this._length;
    }
    public void SetLength(int value)
    {
        this._length = value;
    }
    public short GetFlags()
    {
        return this._flags;
    }
    public void SetFlags(short value)
    {
        this._flags = value;
    }
    public byte[] GetPayload()
    {
        return this._payload;
    }
    public void SetPayload(byte[] value)
    {
        this._payload = value;
    }
}

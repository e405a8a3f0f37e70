/// <summary>
/// Holds a value of a given type that lives at an offset in the reader's stream. Read deserializes
/// it from that offset, and Write appends a new serialization at the stream end, moves the offset
/// there and reports it through the callback. Both put the stream position back afterwards.
/// </summary>
internal sealed class StreamedValue
{
    private readonly System.IO.BinaryReader reader;
    private long offset;
    private System.Type valueType;
    private ValueCallback<long> writeCallback;

    public StreamedValue(System.IO.BinaryReader reader)
    {
        this.reader = reader;
    }

    public object Read()
    {
        return this.ReadValue();
    }

    public void Write(object value)
    {
        this.WriteValue(value);
    }

    public void Initialize(long offset,
                           System.Type type)
    {
        this.offset = offset;
        // A null type keeps the type set earlier.
        if (type != null)
        {
            this.valueType = type;
        }
    }

    public void SetWriteCallback(ValueCallback<long> callback)
    {
        this.writeCallback = callback;
    }

    private object ReadValue()
    {
        // Without a type Read returns null, while Write throws.
        if (this.valueType == null)
        {
            return null;
        }

        System.IO.Stream stream = reader.BaseStream;
        long saved = stream.Position;
        try
        {
            stream.Position = offset;
            return ValueSerializer.Deserialize(this.valueType,
                                               reader);
        }
        finally
        {
            stream.Position = saved;
        }
    }

    private void WriteValue(object value)
    {
        if (this.valueType == null)
        {
            throw new System.NullReferenceException(ResourceCache.Lookup(596820742));
        }

        System.IO.Stream stream = reader.BaseStream;
        long saved = stream.Position;
        // Earlier bytes are left in place and every write appends, e.g. on a 100-byte stream the
        // value lands at offset 100.
        stream.Position = stream.Length;
        offset = stream.Position;
        ValueSerializer.Serialize(value,
                                  this.valueType,
                                  new System.IO.BinaryWriter(stream));
        stream.Position = saved;
        ValueCallback<long> callback = this.writeCallback;
        if (callback != null)
        {
            callback.Invoke(offset);
        }
    }
}

/// <summary>
/// Keeps a text as length-prefixed Unicode bytes: the text is encoded when set and decoded when
/// read. The id and size report fixed constants. GetCrc returns the byte length of the stored data,
/// or zero when there is none.
/// </summary>
[StringValue]
internal sealed class TextRecord5 : ChunkDescriptor
{
    private byte[] data;

    internal TextRecord5(string text)
    {
        SetText(text);
    }

    public string GetText()
    {
        return PsdStreamHelper.ReadSwappedUnicode(data);
    }

    public void SetText(string text)
    {
        data = PsdStreamHelper.EncodeLengthPrefixedUnicode(text);
    }

    public override int GetId()
    {
        return 943868237;
    }

    public override int GetSize()
    {
        return 1819635305;
    }

    public override int GetCrc()
    {
        int length = 0;
        if (data != null)
        {
            length += data.Length;
        }
        return length;
    }

    public override int GetFlags()
    {
        return 0;
    }

    internal byte[] GetData()
    {
        return data;
    }

    internal void SetData(byte[] value)
    {
        data = value;
    }

    /// <summary>
    /// The record's own header is written first, then the stored bytes as they are. Bytes given
    /// through SetData therefore skip the encoding done by SetText.
    /// </summary>
    public override void WriteBody(ZenviNor.StreamContainer stream, int version)
    {
        WriteOwnHeader(stream);
        stream.Write(data);
    }
}

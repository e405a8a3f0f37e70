/// <summary>
/// Decoder registered under version 1037. It reads the first four bytes as a big-endian Int32 into
/// an IntegerChunk and throws PsdErrorWrapper for shorter data.
/// </summary>
[StringValue]
internal sealed class ObjectFactory5 : IBlobDecoder
{
    [System.Runtime.CompilerServices.SpecialName]
    public int GetVersion()
    {
        return 1037;
    }

    public BinaryRecord Decode(byte[] data)
    {
        IntegerChunk chunk = new IntegerChunk();
        if (data.Length < 4)
        {
            throw new PsdErrorWrapper(ResourceStrings2.GetString(-923774686), chunk);
        }
        chunk.SetValue(BigEndianConverter.ReadInt32BigEndian(data, 0));
        return chunk;
    }
}

/// <summary>
/// Reports a count of 1072 and wraps raw chunk bytes unchanged in a RawDataBlock2.
/// </summary>
[Label]
internal sealed class ObjectFactory13 : IChunkReader2
{
    public int GetCount()
    {
        return 1072;
    }

    public BinaryRecord ReadChunk(byte[] data)
    {
        return new RawDataBlock2 { Payload = data };
    }
}

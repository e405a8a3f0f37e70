/*
 * Base for blocks that serialize as the bytes a subclass returns from GetPayloadBytes, which
 * WriteTo writes unchanged.
 */
using ZenviNor;

[StringValue]
internal abstract class SerializableBlock
{
    internal byte[] payload;
    public abstract BlockKind3 get_Data();
    internal abstract byte[] GetPayloadBytes();
    internal int GetHeaderSize()
    {
        return 26;
    }
    internal void WriteTo(ZenviNor.StreamContainer stream)
    {
        stream.Write(GetPayloadBytes());
    }
}

/// <summary>
/// Writes a segment as its data size (8 plus aoou), a fixed int marker, and then one byte per aooy
/// item taken from dojb.
/// </summary>
internal sealed class SignedRecord : StreamSegmentBase
{
    public override uint GetDataSize()
    {
        return (uint)(8 + (int)source.aoou());
    }

    public override void WriteData(BinaryDataWriter writer)
    {
        writer.Write(GetDataSize());
        writer.Write(1651532643);
        for (int i = 0; i < (long)source.aoou(); i++)
        {
            writer.Write((byte)source.aooy()[i].dojb());
        }
    }
}

/*
 * A binary record of level 1013 whose content is the raw data array written unchanged; the body
 * length of 72 and the flags of 5 are fixed and do not depend on the array.
 */
using ZenviNor;

[StringValue]
internal sealed class RawDataChunk2 : BinaryRecord
{
    private byte[] data;

    public RawDataChunk2()
    {
        set_Level(1013);
    }

    public override int GetBodyLength()
    {
        return 72;
    }

    public override int GetFlags()
    {
        return 5;
    }

    public byte[] Data()
    {
        return data;
    }

    public void SetData(byte[] value)
    {
        data = value;
    }

    protected override void WriteContent(StreamContainer stream)
    {
        stream.Write(Data());
    }
}

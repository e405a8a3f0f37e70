/*
 * Binary record whose data is a raw byte payload handed straight to the stream by WriteData; the
 * constructor sets the record's flags, and both length getters return fixed values.
 */
using System.Runtime.CompilerServices;
using SelneNo;

[Configuration((FormatKind)1)]
[Label]
internal sealed class RawDataRecord : BinaryRecord
{
    private byte[] payload;

    [DefaultConstructor]
    public RawDataRecord()
    {
        SetFlags(1013);
    }

    [SpecialName]
    public override int GetDataLength()
    {
        return 72;
    }

    [SpecialName]
    public override int GetFixedLength()
    {
        return 5;
    }

    [Serialized]
    public byte[] Payload
    {
        get { return payload; }
        set { payload = value; }
    }

    protected override void WriteData(StreamContainer stream)
    {
        stream.Write(Payload);
    }
}

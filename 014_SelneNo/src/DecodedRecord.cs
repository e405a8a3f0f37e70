/*
 * A binary record carrying one 16-bit code, serialized as two big-endian bytes.
 */
using SelneNo;

[Configuration(FormatKind.Binary)]
[Label]
internal sealed class DecodedRecord : BinaryRecord
{
    [DefaultConstructor]
    public DecodedRecord()
    {
        SetFlags(1024);
    }

    public override int GetDataLength()
    {
        // Matches the single Int16 that WriteData emits.
        return 2;
    }

    public override int GetFixedLength()
    {
        return 5;
    }

    short recordCode;

    [Serialized]
    public short RecordCode
    {
        get { return recordCode;}
        set { recordCode = value;}
    }

    protected override void WriteData(StreamContainer s)
    {
        // Most significant byte first, so a code of 258 becomes bytes 01 02.
        s.Write(BigEndianConverter.GetBytesBigEndianInt16(RecordCode));
    }
}

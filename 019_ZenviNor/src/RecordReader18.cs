/*
 * Reads one record payload in fixed order: an integer list as handle, an Int32 index, a UInt32
 * key, a FourByteReader value as target, an Int32 source, and an Int32 length.
 */
using System.IO;

internal sealed class RecordReader18 : RecordParserBase
{
    internal override KindedBase ReadPayload(BinaryReader binaryReader)
    {
        RecordValue value = new RecordValue();
        value.SetHandle(RecordArrayReaders.ReadIntList(binaryReader));
        value.SetIndex(binaryReader.ReadInt32());
        value.SetKey((WrapMode4)binaryReader.ReadUInt32());
        value.SetTarget((CmykColor3)new FourByteReader().ReadPayload(binaryReader));
        value.SetSource((ClampMode)binaryReader.ReadInt32());
        value.SetLength(binaryReader.ReadInt32());
        return value;
    }
}

/*
 * Reads an IntPair record as two 32-bit integers, first then second, in BinaryReader's
 * little-endian order.
 */
using System.IO;

internal sealed class TwoIntRecordReader : RecordReaderBase
{
    public TwoIntRecordReader()
    {
    }

    internal override RecordBase ReadRecord(BinaryReader reader)
    {
        var record = new IntPairRecord();
        record.SetFirst(reader.ReadInt32());
        record.SetSecond(reader.ReadInt32());
        return record;
    }
}

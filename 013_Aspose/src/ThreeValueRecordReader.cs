/*
 * Builds a ThreeValueRecord from three consecutive 32-bit integers, 12 bytes in all, passed to d,
 * v and c in read order.
 */
using System.IO;
using System.Diagnostics.CodeAnalysis;

internal sealed class ThreeValueRecordReader : RecordReaderBase {
    public ThreeValueRecordReader() {}

    internal override RecordBase Deserialize(System.IO.BinaryReader reader) {
        ThreeValueRecord record = new ThreeValueRecord();
        record.d(reader.ReadInt32());
        record.v(reader.ReadInt32());
        record.c(reader.ReadInt32());
        return record;
    }
}

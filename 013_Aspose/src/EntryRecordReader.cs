/*
 * Decodes one entry record as three consecutive 32-bit unsigned integers, which BinaryReader reads
 * little-endian: two record identifiers, then a value cast to int.
 */
using System.IO;

internal sealed class EntryRecordReader : RecordReaderBase {
    public EntryRecordReader() {
    }
    internal override RecordBase ReadEntry(BinaryReader reader) {
        EntryRecord record = new EntryRecord();
        record.SetFirstRecordId((FirstRecordId)reader.ReadUInt32());
        record.SetSecondRecordId((SecondRecordId)reader.ReadUInt32());
        record.SetValue((int)reader.ReadUInt32());
        return record;
    }
}

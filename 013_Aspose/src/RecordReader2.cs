/*
 * Reads one record in a fixed field order: two enum codes, a float, two unsigned integers, a line
 * join, two more floats, and two pens through PenReader. The last part is a serializable record
 * whose reader is built from a value already set on the record, so the order of the reads must
 * match the written layout.
 */
using System.IO;

internal sealed class RecordReader2 : RecordReaderBase
{
    public RecordReader2()
    {
    }

    internal override RecordBase ReadRecord(BinaryReader d)
    {
        var r = new OUe();
        r.d((SerializationParts)d.ReadUInt32());
        r.d((tUE)d.ReadUInt32());
        r.d(d.ReadSingle());
        r.d(d.ReadUInt32());
        r.v(d.ReadUInt32());
        r.d((LineJoinStyle)d.ReadUInt32());
        r.v(d.ReadSingle());
        r.c(d.ReadSingle());
        r.d((PenRecord)new PenReader().ReadRecord(d));
        r.v((PenRecord)new PenReader().ReadRecord(d));
        r.d((SerializableRecord)new iUf(r.d()).ReadRecord(d));
        return r;
    }
}

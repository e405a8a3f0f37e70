/*
 * Reads an ExtentRecord as three consecutive little-endian 32-bit integers, passed in stream order
 * to d, v and c.
 */
using System.IO;

internal sealed class RecordReader2 : RecordReaderBase4
{
    public RecordReader2()
    {
    }

    internal override Record3 ReadRecord(System.IO.BinaryReader reader)
    {
        ExtentRecord record = new ExtentRecord();
        record.d(reader.ReadInt32());
        record.v(reader.ReadInt32());
        record.c(reader.ReadInt32());
        return record;
    }
}

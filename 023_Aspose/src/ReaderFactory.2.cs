/*
 * Reads one entry as three consecutive Int32 values from a BinaryReader into an EntryRecord,
 * passed to d, v and c in that order.
 */
using System.IO;

internal sealed class ReaderFactory : BlobReaderBase
{
    public ReaderFactory()
        : base()
    {
    }

    internal override Record3 ReadEntry(System.IO.BinaryReader reader)
    {
        EntryRecord record = new EntryRecord();
        record.d(reader.ReadInt32());
        record.v(reader.ReadInt32());
        record.c(reader.ReadInt32());
        return record;
    }
}

/*
 * Reads a record header as a RawPair followed by an unsigned 64-bit primary data length, in that
 * order. ReadRecord returns a copy of the filled struct.
 */
using System.IO;

internal struct RecordHeader18
{
    public RawPair record;

    public ulong primaryDataLength;

    public RecordHeader18 ReadRecord(BinaryReader reader)
    {
        RawPair header = default(RawPair);
        var innerReturnValue = header.ReadFrom(reader);
        record = innerReturnValue;
        primaryDataLength = reader.ReadUInt64();
        return this;
    }
}

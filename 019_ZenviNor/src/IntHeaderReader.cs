/*
 * Reads a 32-bit little-endian key into a new FillPathRecord built from the header, replaces the
 * header with it and returns true.
 */
using System.IO;

internal sealed class IntHeaderReader : StreamHeaderCodec
{
    internal override bool ReadInto(ref PacketHeader3 header, Stream stream)
    {
        var record = new FillPathRecord(header);
        var reader = new BinaryReader(stream);
        record.SetKey(reader.ReadInt32());
        header = record;
        return true;
    }
}

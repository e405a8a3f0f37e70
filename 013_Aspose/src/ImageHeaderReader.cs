/*
 * Reads eight consecutive signed 16-bit values from the stream into a new HeaderRecord built from
 * the given header, replaces the caller's header with that record, and always reports success.
 */
using System.IO;

internal sealed class ImageHeaderReader : HeaderReaderBase
{
    public ImageHeaderReader()
    {
    }

    internal override bool TryRead(ref StateBase header, Stream stream)
    {
        var record = new HeaderRecord(header);
        var reader = new BinaryReader(stream);
        record.d(reader.ReadInt16());
        record.v(reader.ReadInt16());
        record.c(reader.ReadInt16());
        record.t(reader.ReadInt16());
        record.n(reader.ReadInt16());
        record.B(reader.ReadInt16());
        record.b(reader.ReadInt16());
        record.m(reader.ReadInt16());
        header = record;
        return true;
    }
}

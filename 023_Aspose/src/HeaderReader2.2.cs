/*
 * Reads four unsigned 32-bit values in order, then a nested record through RecordReader2, into a
 * PacketHeader; the read order must match the stream layout.
 */
using System.IO;

internal sealed class HeaderReader2 : HeaderReaderBase2
{
    public HeaderReader2()
    {
    }

    internal override Record2 ReadHeader(BinaryReader reader)
    {
        var columns = new PacketHeader();
        columns.d(reader.ReadUInt32());
        columns.v(reader.ReadUInt32());
        columns.c(reader.ReadUInt32());
        columns.t(reader.ReadUInt32());
        columns.d(new RecordReader2().Read(reader));
        return columns;
    }
}

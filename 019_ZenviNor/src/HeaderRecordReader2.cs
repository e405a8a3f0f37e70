/*
 * Replaces the record with a GraphicsStateRestore whose state index is one unsigned 32-bit value
 * read from the stream, and always returns true.
 */
using System.IO;

internal sealed class HeaderRecordReader2 : StreamHeaderCodec
{
    internal override bool ReadInto(ref PacketHeader3 record, Stream stream)
    {
        GraphicsStateRestore rec = new GraphicsStateRestore(record);
        BinaryReader reader = new BinaryReader(stream);
        rec.SetStateIndex(reader.ReadUInt32());
        record = rec;
        return true;
    }
}

/*
 * Reads a chunk record's fields in a fixed order as little-endian 32-bit integers around one info
 * string, then reads a UTF-16 label. The label's byte count is the number of bytes this method has
 * read plus the 8 bytes before its starting position. For example, reading 40 header bytes leads
 * to a 48-byte label read.
 */
using System.IO;
using System.Text;

internal sealed class HeaderReader34
{
    public static ChunkRecord4 ReadHeader(BinaryReader reader)
    {
        long position = reader.BaseStream.Position - 8;
        ChunkRecord4 record = new ChunkRecord4();
        record.SetMagic(reader.ReadInt32());
        record.SetLimit(reader.ReadInt32());
        record.SetHeader((ChunkHeader6)reader.ReadInt32());
        record.SetFooter((ChunkFooter)reader.ReadInt32());
        record.SetPayload(InfoStringIo.ReadInfoString(reader));
        record.SetFlags(reader.ReadInt32());
        record.SetIndex(reader.ReadInt32());
        record.SetLength(reader.ReadInt32());
        int labelLength = (int)(reader.BaseStream.Position - position);
        if (labelLength > 0)
        {
            byte[] bytes = reader.ReadBytes(labelLength);
            record.SetLabel(Encoding.Unicode.GetString(bytes));
        }

        return record;
    }
}

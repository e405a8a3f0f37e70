/*
 * Reads a text-drawing record. It reads three 32-bit ints and a font block, then a Unicode string
 * read with the third int as its first argument, then whatever bytes of the record remain.
 */
using System.IO;

internal sealed class CosmeticReader : StreamHeaderCodec
{
    internal override bool ReadInto(ref PacketHeader3 header, Stream stream)
    {
        DrawStringRecord record = new DrawStringRecord(header);
        BinaryReader r = new BinaryReader(stream);
        long position = stream.Position;
        record.SetPositionX(r.ReadInt32());
        record.SetPositionY(r.ReadInt32());
        record.SetBrushId(r.ReadInt32());
        record.SetFont((FloatRect3)new Vector3Reader().ReadPayload(r));
        record.SetText(BinaryReadHelpers.ReadUnicodeString(record.GetBrushId(), r));
        // The byte count here is Offset() minus the bytes consumed since the saved position. For
        // example, an Offset() of 60 with 44 bytes already read takes 16 bytes.
        record.SetPayload(r.ReadBytes(record.Offset() - (int)(stream.Position - position)));
        header = record;
        return true;
    }
}

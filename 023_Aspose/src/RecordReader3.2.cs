/*
 * Reads one fixed-layout record from a BinaryReader into a FontObject: five 16-bit values, eight
 * single bytes (four cast to enums), then a name slice bounded by the constructor's size and by 32
 * bytes. The raw name bytes are stored, and also decoded as ASCII.
 */
using System;

internal sealed class RecordReader3 : ReaderBase2
{
    private uint size;

    public RecordReader3(uint size)
    {
        this.size = size;
    }

    internal override Record4 ReadRecord(System.IO.BinaryReader reader)
    {
        long start = reader.BaseStream.Position;
        FontObject font = new FontObject();
        font.d(reader.ReadInt16());
        font.v(reader.ReadInt16());
        font.c(reader.ReadInt16());
        font.t(reader.ReadInt16());
        font.n(reader.ReadInt16());
        font.d(reader.ReadByte());
        font.v(reader.ReadByte());
        font.c(reader.ReadByte());
        font.d((FieldKind)reader.ReadByte());
        font.d((OutputPrecision)reader.ReadByte());
        font.d((ScopeKind)reader.ReadByte());
        font.d((TagKind)reader.ReadByte());
        font.t(reader.ReadByte());
        // The fixed part takes 18 bytes, so a size of 50 gives a 32-byte slice and a size of 40
        // gives 22.
        int nameLength = (int)System.Math.Min(this.size - (reader.BaseStream.Position - start), 32L);
        font.d(reader.ReadBytes(nameLength));
        int length = 0;

        // The text ends at the first zero byte, or covers the whole slice if there is none.
        for (length = 0; length < font.kvx().Length; length++)
        {
            if (font.kvx()[length] == 0)
            {
                break;
            }
        }

        font.d(System.Text.Encoding.ASCII.GetString(font.kvx(), 0, length));
        return font;
    }
}

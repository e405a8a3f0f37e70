/*
 * Reads a record header from a binary stream: 11 bytes, or 15 when the size flag is set.
 */
using System.IO;

internal sealed class RecordHeader
{
    internal RecordFlags2 Flags;
    internal RecordKind Kind;
    internal int Id;
    internal int Length;
    internal int Level;
    internal int Width;
    internal int Height;

    internal RecordHeader(BinaryReader reader)
    {
        // BinaryReader is always little-endian.
        reader.ReadByte();
        // The first two bytes are read and discarded.
        reader.ReadByte();

        Flags = (RecordFlags2)reader.ReadByte();
        Kind = (RecordKind)reader.ReadByte();
        Id = reader.ReadUInt16();
        Length = reader.ReadInt32();
        Level = reader.ReadByte();

        // Width and Height are read only when the HasSize flag is set; otherwise they stay 0.
        if ((Flags & RecordFlags2.HasSize) != 0)
        {
            Width = reader.ReadUInt16();
            Height = reader.ReadUInt16();
        }
    }
}

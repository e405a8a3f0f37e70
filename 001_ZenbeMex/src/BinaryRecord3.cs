/*
 * Stores two unsigned 16-bit counts and a signed 16-bit spacing as a six-byte record, read by the
 * constructor and written in the same order.
 */
using System.IO;

internal sealed class BinaryRecord3 : IBinarySerializable
{
    internal int RowCount;
    internal int ColumnCount;
    internal int Spacing;

    internal BinaryRecord3() { }

    internal BinaryRecord3(BinaryReader reader)
    {
        RowCount = reader.ReadUInt16();
        ColumnCount = reader.ReadUInt16();
        Spacing = reader.ReadInt16();
    }

    void IBinarySerializable.WriteTo(BinaryWriter writer)
    {
        // The casts keep only the low 16 bits, so a count of 70000 is written as 4464.
        writer.Write((ushort)RowCount);
        writer.Write((ushort)ColumnCount);
        writer.Write((short)Spacing);
    }
}

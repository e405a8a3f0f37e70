/*
 * Holds one 16-bit value inside a fixed 12-byte record: reading skips three ushorts and a trailing
 * int, and writing emits fixed words around the value.
 */
using System.IO;

#pragma warning disable CS1591

internal sealed class ChunkHeader : IBinarySerializable
{
    private int value;

    internal ChunkHeader()
        : this(0)
    {
    }

    internal ChunkHeader(int value)
    {
        this.value = value;
    }

    internal ChunkHeader(BinaryReader reader)
    {
        reader.ReadUInt16();
        reader.ReadUInt16();
        reader.ReadUInt16();
        value = reader.ReadInt16();
        reader.ReadInt32();
    }

    public void WriteTo(BinaryWriter writer)
    {
        writer.Write((ushort)0);
        writer.Write((ushort)36);
        writer.Write((ushort)2);
        // The value is truncated to 16 bits: 70000 is written as 4464, and the reader's ReadInt16
        // turns 0xFFFF back into -1.
        writer.Write((ushort)value);
        writer.Write(0);
    }

    internal int GetValue()
    {
        return value;
    }

    internal void SetValue(int value)
    {
        this.value = value;
    }
}

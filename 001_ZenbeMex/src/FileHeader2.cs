/*
 * Reads and writes a 24-byte binary header in which only the width and height carry data. Reading
 * discards every other field, and writing emits fixed constants for them, so only width and height
 * survive a read followed by a write.
 */
using System.IO;

internal sealed class FileHeader2
{
    internal int width;

    internal int height;

    internal FileHeader2()
    {
    }

    internal FileHeader2(BinaryReader reader)
    {
        reader.ReadByte();
        reader.ReadByte();
        width = reader.ReadUInt16();
        height = reader.ReadUInt16();
        reader.ReadUInt16();
        reader.ReadInt32();
        reader.ReadInt32();
        reader.ReadInt32();
        reader.ReadInt32();
    }

    internal void Write(BinaryWriter writer)
    {
        writer.Write((byte)86);
        writer.Write((byte)0);
        // Width and height are cast to ushort, so values outside 0 to 65535 wrap when written.
        writer.Write((ushort)width);
        writer.Write((ushort)height);
        writer.Write((ushort)65535);
        writer.Write(0);
        writer.Write(0);
        writer.Write(0);
        writer.Write(0);
    }
}

/*
 * Holds a fixed-layout file header of five fields and moves it to or from a binary stream in one
 * fixed order.
 */
using System.IO;

internal sealed class BitmapFileHeader
{
    internal uint FileSize;
    internal ushort Reserved1, Reserved2;
    internal ushort Signature = 19778;
    internal uint DataOffset;

    internal BitmapFileHeader()
    {
    }

    /// <summary>
    /// Consumes exactly 14 bytes (2+4+2+2+4) in little-endian order, overwriting the default
    /// Signature with whatever the stream holds.
    /// </summary>
    internal void Read(BinaryReader reader)
    {
        Signature = reader.ReadUInt16();
        FileSize = reader.ReadUInt32();
        Reserved1 = reader.ReadUInt16();
        Reserved2 = reader.ReadUInt16();
        DataOffset = reader.ReadUInt32();
    }

    /// <summary>
    /// The signed casts keep each bit pattern, so reading back these 14 bytes with Read restores
    /// the same field values.
    /// </summary>
    internal void Write(BinaryWriter writer)
    {
        writer.Write((short) Signature);
        writer.Write((int) FileSize);
        writer.Write((short) Reserved1);
        writer.Write((short) Reserved2);
        writer.Write((int) DataOffset);
    }
}

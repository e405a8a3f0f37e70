/*
 * Holds the 14-byte bitmap file header (2+4+2+2+4 bytes) and moves it field by field through
 * BinaryReader and BinaryWriter, which use little-endian order.
 */
using System.IO;

internal sealed class BitmapHeader
{
    internal uint FileSize;
    internal ushort Reserved1;
    internal ushort Reserved2;
    internal uint PixelDataOffset;

    internal ushort Signature = 0x4d42; // 'BM'

    internal BitmapHeader()
    {
    }

    /// <summary>
    /// Fields are read in file order. Signature is overwritten with whatever the stream holds, and
    /// no value is checked.
    /// </summary>
    internal void Read(BinaryReader reader)
    {
        Signature = reader.ReadUInt16();
        this.FileSize = reader.ReadUInt32();
        this.Reserved1 = reader.ReadUInt16();
        this.Reserved2 = reader.ReadUInt16();
        this.PixelDataOffset = reader.ReadUInt32();
    }

    /// <summary>
    /// The casts to signed types leave the written bytes unchanged, because BinaryWriter writes the
    /// same two or four bytes either way.
    /// </summary>
    internal void Write(BinaryWriter writer)
    {
        writer.Write((short)Signature);
        writer.Write((int)this.FileSize);
        writer.Write((short)this.Reserved1);
        writer.Write((short)this.Reserved2);
        writer.Write((int)this.PixelDataOffset);
    }
}

/*
 * Reads and writes the five fields of a BMP-style file header in one fixed order, so Read and
 * Write must keep the same field sequence.
 */
using System.IO;

internal sealed class BitmapFileHeader
{
    internal uint FileSize;
    internal uint PixelDataOffset;
    internal ushort Reserved1;
    internal ushort Reserved2;
    internal ushort Signature = (ushort) 19778;

    internal BitmapFileHeader()
    {
    }

    internal void Read(BinaryReader br)
    {
        Signature = br.ReadUInt16();
        FileSize = br.ReadUInt32();
        Reserved1 = br.ReadUInt16();
        Reserved2 = br.ReadUInt16();
        PixelDataOffset = br.ReadUInt32();
    }

    internal void Write(BinaryWriter bw)
    {
        // The signed casts keep the 2- and 4-byte field widths and leave the bit patterns
        // unchanged.
        bw.Write((short) Signature);
        bw.Write((int) FileSize);
        bw.Write((short) Reserved1);
        bw.Write((short) Reserved2);
        bw.Write((int) PixelDataOffset);
    }
}

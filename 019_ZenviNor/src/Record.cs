/*
 * Reads a 4-byte signed int, a 4-byte unsigned int and an 8-byte double, in that order,
 * little-endian.
 */
using System.IO;

internal struct Record
{
    public int x;
    public uint count;
    public double scale;

    public Record ReadFrom(BinaryReader a)
    {
        this.x = a.ReadInt32();
        this.count = a.ReadUInt32();
        this.scale = a.ReadDouble();
        return this;
    }
}

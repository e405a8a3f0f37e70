/*
 * Reads one record from a binary stream in fixed order: a point, packed flags, three unsigned
 * 16-bit counts, then a double ratio. Read fills this struct and returns a copy of it.
 */
using System.IO;

internal struct Item
{
    public Point3D5 point;
    public PackedFlags5 flags;
    public ushort countA;
    public ushort countB;
    public ushort countC;
    public double ratio;

    public Item Read(BinaryReader reader)
    {
        this.point = new Point3D5().Read(reader);
        this.flags = new PackedFlags5().Read(reader);
        this.countA = reader.ReadUInt16();
        this.countB = reader.ReadUInt16();
        this.countC = reader.ReadUInt16();
        this.ratio = reader.ReadDouble();
        return this;
    }
}

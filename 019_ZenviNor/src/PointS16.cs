/*
 * Reads two signed 16-bit coordinates, X then Y, from a BinaryReader.
 */
using System.IO;

internal struct PointS16
{
    public short X;

    public short Y;

    public PointS16 Read(BinaryReader rs)
    {
        this.X = rs.ReadInt16();
        this.Y = rs.ReadInt16();
        return this;
    }
}

/*
 * Read fills the fields in a fixed order from the reader: a uint, six shorts, a uint and a short,
 * 22 bytes in all. Before Read is called every field is 0. HasArea and GetBounds derive a
 * rectangle from the four coordinates.
 */
using System.Drawing;
using System.IO;

internal sealed class WmfPlaceableHeader
{
    private uint key;
    private short hmf;
    private short left;
    private short top;
    private short right;
    private short bottom;
    private short inch;
    private uint reserved;
    private short checksum;

    internal void Read(BinaryReader reader)
    {
        key = reader.ReadUInt32();
        hmf = reader.ReadInt16();
        left = reader.ReadInt16();
        top = reader.ReadInt16();
        right = reader.ReadInt16();
        bottom = reader.ReadInt16();
        inch = reader.ReadInt16();
        reserved = reader.ReadUInt32();
        checksum = reader.ReadInt16();
    }

    internal bool HasArea()
    {
        if (right - left <= 0)
        {
            return false;
        }
        return bottom - top > 0;
    }

    internal Rectangle GetBounds()
    {
        return new Rectangle(left, top, right - left, bottom - top);
    }

    internal int GetInch()
    {
        return inch;
    }

    public uint GetKey()
    {
        return key;
    }

    public short GetHmf()
    {
        return hmf;
    }

    public uint GetReserved()
    {
        return reserved;
    }

    public short GetChecksum()
    {
        return checksum;
    }
}

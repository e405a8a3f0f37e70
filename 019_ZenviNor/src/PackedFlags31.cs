/*
 * Splits a little-endian 16-bit value into bit 0 and a 15-bit upper field; each setter changes one
 * part and keeps the other.
 */
using System.IO;

internal struct PackedFlags31
{
    private ushort value;

    public ushort GetLowBit()
    {
        return (ushort) (value & 1);
    }

    public void SetLowBit(ushort a)
    {
        value = (ushort) ((value & -2) | (a & 1));
    }

    public ushort GetHighBits()
    {
        return (ushort) ((value & 0xFFFE) >> 1);
    }

    public void SetHighBits(ushort a)
    {
        // The -65535 mask keeps only bit 0: value 1 with SetHighBits(3) becomes 7.
        value = (ushort) ((value & -65535) | ((a << 1) & 0xFFFE));
    }

    public PackedFlags31 Read(BinaryReader a)
    {
        value = a.ReadUInt16();
        return this;
    }
}

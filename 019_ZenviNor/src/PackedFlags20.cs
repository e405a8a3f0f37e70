/*
 * Packs a one-bit flag in bit 0 and a 31-bit value in bits 1 to 31 of one uint read from a stream;
 * bits = 5 gives flag 1 and value 2.
 */
using System.IO;

internal struct PackedFlags20
{
    private uint bits;

    public uint GetFlag()
    {
        return (uint)(bits & 1);
    }

    public void SetFlag(uint value)
    {
        bits = (uint)((bits & 0xFFFFFFFFFFFFFFFEuL) | (value & 1));
    }

    public uint GetValue()
    {
        return (uint)((bits & 0xFFFFFFFFFFFFFFFEuL) >> 1);
    }

    public void SetValue(uint value)
    {
        // The shift drops the value's top bit, so setting 0x80000001 reads back as 1.
        bits = (uint)((bits & 1) | ((value << 1) & 0xFFFFFFFFFFFFFFFEuL));
    }

    public PackedFlags20 ReadFrom(BinaryReader reader)
    {
        bits = reader.ReadUInt32();
        return this;
    }
}

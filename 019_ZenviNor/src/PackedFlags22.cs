/*
 * Splits one uint read from a stream into bit 0 and bits 1–31.
 */
using System.IO;

internal struct PackedFlags22
{
    private uint flags;

    public uint GetBit0()
    {
        return flags & 1U;
    }

    public void SetBit0(uint value)
    {
        flags = (flags & ~1U) | (value & 1U);
    }

    public uint GetBits1Plus()
    {
        return (flags & ~1U) >> 1;
    }

    public void SetBits1Plus(uint value)
    {
        // The shift drops the value's top bit, so only 31 bits survive.
        flags = (flags & 1U) | ((value << 1) & ~1U);
    }

    public PackedFlags22 Read(BinaryReader reader)
    {
        flags = reader.ReadUInt32();
        return this;
    }
}

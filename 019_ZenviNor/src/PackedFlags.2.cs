/*
 * Splits a 32-bit word into a 6-bit low field (bits 0–5), a flag at bit 6 and a 25-bit high field
 * (bits 7–31). Setters mask their input, so out-of-range values are truncated.
 */
using System.IO;

internal struct PackedFlags
{
    private uint bits;

    public uint GetLowBits()
    {
        return bits & 0x3F;
    }

    public void SetLowBits(uint a)
    {
        // For example, SetLowBits(0x45) stores 0x05.
        bits = (uint)(bits & 0xFFFFFFFFFFFFFFC0L) | (a & 0x3F);
    }

    public uint GetFlagBit()
    {
        return (bits & 0x40) >> 6;
    }

    public void SetFlagBit(uint a)
    {
        bits = (uint)(bits & 0xFFFFFFFFFFFFFFBFL) | ((a << 6) & 0x40);
    }

    public uint GetHighBits()
    {
        return (uint)(bits & 0xFFFFFFFFFFFFFF80L) >> 7;
    }

    public void SetHighBits(uint a)
    {
        bits = (uint)((bits & 0x7F) | ((a << 7) & 0xFFFFFFFFFFFFFF80L));
    }

    public PackedFlags Read(BinaryReader a)
    {
        bits = a.ReadUInt32();
        return this;
    }
}

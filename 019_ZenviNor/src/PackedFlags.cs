/*
 * Packs three fields into one 32-bit word: bits 0–5, bit 6 and bits 7–31. Each setter masks its
 * input, so out-of-range values are truncated; for example SetLowBits(70) stores 6. Read fills
 * both words from two uint32 reads and returns a copy of the struct.
 */
using System.IO;

internal struct PackedFlags
{
    private uint bits;
    public uint extraValue;
    public uint GetLowBits()
    {
        return bits & 63;
    }
    public void SetLowBits(uint a)
    {
        bits = (uint)((bits & 18446744073709551552UL) | (uint)(a & 63));
    }
    public uint GetFlagBit()
    {
        return (bits & 64) >> 6;
    }
    public void SetFlagBit(uint a)
    {
        bits = (uint)((bits & 18446744073709551551UL) | (uint)((a << 6) & 64));
    }
    public uint GetHighBits()
    {
        return (uint)(bits & 18446744073709551488UL) >> 7;
    }
    public void SetHighBits(uint a)
    {
        bits = (uint)((bits & 127) | (uint)((a << 7) & 18446744073709551488UL));
    }
    public PackedFlags Read(BinaryReader a)
    {
        bits = a.ReadUInt32();
        extraValue = a.ReadUInt32();
        return this;
    }
}

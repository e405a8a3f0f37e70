/*
 * Views one 32-bit word, loaded by Read from four bytes, as single-bit flags at bits 0, 1 and 2
 * and a 29-bit field in bits 3–31, with setters that replace only their own field and drop value
 * bits that do not fit.
 */
using System.IO;

internal struct StatusFlags2
{
    private uint bits;

    public uint GetBit0()
    {
        return bits & 1u;
    }

    public void SetBit0(uint value)
    {
        bits = (uint)(bits & 18446744073709551614uL | (ulong)((long)((value << 0) & 1)));
    }

    public uint GetBit1()
    {
        return (bits & 2u) >> 1;
    }

    public void SetBit1(uint value)
    {
        bits = (uint)(bits & 18446744073709551613uL | (ulong)((long)((value << 1) & 2)));
    }

    public uint GetBit2()
    {
        return (bits & 4u) >> 2;
    }

    public void SetBit2(uint value)
    {
        bits = (uint)(bits & 18446744073709551611uL | (ulong)((long)((value << 2) & 4)));
    }

    public uint GetBits3To31()
    {
        return (bits & 0xFFFFFFF8u) >> 3;
    }

    public void SetBits3To31(uint value)
    {
        // The mask 7 keeps bits 0–2: with bits 0x3, SetBits3To31(5) gives 0x2B.
        bits = (uint)(bits & 7u | ((ulong)((long)((value << 3) & 0xFFFFFFF8))));
    }

    public StatusFlags2 Read(BinaryReader reader)
    {
        bits = reader.ReadUInt32();
        return this;
    }
}

/*
 * Wraps one uint read from a stream, exposing bit 0, bit 1 and bits 2–31 as separate fields.
 */
using System.IO;

internal struct PackedBits
{
    private uint bits;

    public uint GetBit0()
    {
        return bits & 1U;
    }

    public void SetBit0(uint value)
    {
        bits = (bits & ~1U) | (value & 1U);
    }

    public uint GetBit1()
    {
        return (bits & 2U) >> 1;
    }

    public void SetBit1(uint value)
    {
        // Setters mask their input: SetBit1(3) stores 1, and SetBits2Plus drops the value's top
        // two bits.
        bits = (bits & ~2U) | (value << 1 & 2U);
    }

    public uint GetBits2Plus()
    {
        return (bits & ~3U) >> 2;
    }

    public void SetBits2Plus(uint value)
    {
        bits = (bits & 3U) | (value << 2 & ~3U);
    }

    public PackedBits Read(BinaryReader reader)
    {
        bits = reader.ReadUInt32();
        return this;
    }
}

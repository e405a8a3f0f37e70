/*
 * Packs four bit fields into one 32-bit word, at bits 0–3, 4–7, bit 8 and bits 9–31. A separate
 * extraValue sits beside it, and ReadFrom loads both.
 */
using System.IO;

internal struct BitPackedHeader2
{
    private uint bits;

    public uint extraValue;

    public uint GetLowNibble()
    {
        return this.bits & 15U;
    }

    public void SetLowNibble(uint a)
    {
        // Each setter clears its field and masks the input to the field's width, so
        // SetLowNibble(31) stores 15.
        this.bits = (uint)(((ulong)this.bits & 18446744073709551600UL) | ((ulong)a & 15UL));
    }

    public uint GetHighNibble()
    {
        return (this.bits & 240U) >> 4;
    }

    public void SetHighNibble(uint a)
    {
        this.bits = (uint)(((ulong)this.bits & 18446744073709551375UL) | (((ulong)a << 4) & 240UL));
    }

    public uint GetFlagBit8()
    {
        return (this.bits & 256U) >> 8;
    }

    public void SetFlagBit8(uint a)
    {
        this.bits = (uint)(((ulong)this.bits & 18446744073709551359UL) | (((ulong)a << 8) & 256UL));
    }

    public uint GetUpperBits()
    {
        return (uint)(this.bits & 18446744073709551104UL) >> 9;
    }

    public void SetUpperBits(uint a)
    {
        this.bits = (uint)(((ulong)this.bits & 511UL) | (((ulong)a << 9) & 18446744073709551104UL));
    }

    public BitPackedHeader2 ReadFrom(BinaryReader a)
    {
        // BinaryReader reads little-endian. This instance is changed, and a copy of it is
        // returned.
        this.bits = a.ReadUInt32();
        this.extraValue = a.ReadUInt32();
        return this;
    }
}

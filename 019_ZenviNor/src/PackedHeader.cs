/*
 * Reads a header from a binary stream as two 32-bit words followed by three Records, in that
 * order. The first word is bit-packed, and getter and setter pairs expose its pieces. Bit 0 and
 * bit 1 are flags. Bits 2–7 and 8–13 are 6-bit fields. Bits 14, 15 and 16 are flags. Bits 17–20
 * form a 4-bit field. Bit 21 is a flag. Bits 22–25 and 26–29 are 4-bit fields. Bits 30 and 31 are
 * flags.
 */
using System.IO;

internal struct PackedHeader
{
    /// <summary>
    /// Reached only through the accessors and Read; no bits are left unassigned.
    /// </summary>
    private uint flags;
    public uint secondWord;
    public Record FirstRecord;
    public Record SecondRecord;
    public Record ThirdRecord;

    public uint GetFlag0()
    {
        return this.flags & 0x1;
    }

    public void SetFlag0(uint value)
    {
        // Each setter clears its bits and ORs in the shifted, masked value, so wider input is
        // truncated. SetField2(0x41) shifts to 0x104, which masks to 0x04, and stores 1.
        this.flags = this.flags & ~0x0001u | value & 0x0001u;
    }

    public uint GetFlag1()
    {
        return (this.flags & 0x0002) >> 1;
    }

    public void SetFlag1(uint value)
    {
        this.flags = this.flags & ~0x0002u | value << 1 & 0x0002u;
    }

    public uint GetField2()
    {
        return (this.flags & 0x00fc) >> 2;
    }

    public void SetField2(uint value)
    {
        this.flags = this.flags & ~0x00fcu | value << 2 & 0x00fcu;
    }

    public uint GetField8()
    {
        return (this.flags & 0x3f00) >> 8;
    }

    public void SetField8(uint value)
    {
        // A 6-bit field holds 0 to 63; SetField8(64) stores 0.
        this.flags = this.flags & ~0x3f00u | value << 8 & 0x3f00u;
    }

    public uint GetFlag14()
    {
        return (this.flags & 0x4000) >> 14;
    }

    public void SetFlag14(uint value)
    {
        this.flags = this.flags & ~0x4000u | value << 14 & 0x4000u;
    }

    public uint GetFlag15()
    {
        return (this.flags & 0x00008000) >> 15;
    }

    public void SetFlag15(uint value)
    {
        this.flags = this.flags & ~0x00008000u | value << 15 & 0x00008000u;
    }

    public uint GetFlag16()
    {
        return (this.flags & 0x00010000) >> 16;
    }

    public void SetFlag16(uint value)
    {
        this.flags = this.flags & ~0x00010000u | value << 16 & 0x00010000u;
    }

    public uint GetField17()
    {
        // A 4-bit field holds 0 to 15, as do the fields at bits 22 and 26.
        return (this.flags & 0x001e0000) >> 17;
    }

    public void SetField17(uint value)
    {
        this.flags = this.flags & ~0x001e0000u | value << 17 & 0x001e0000u;
    }

    public uint GetFlag21()
    {
        return (this.flags & 0x00200000) >> 21;
    }

    public void SetFlag21(uint value)
    {
        this.flags = this.flags & ~0x00200000u | value << 21 & 0x00200000u;
    }

    public uint GetField22()
    {
        return (this.flags & 0x03c00000) >> 22;
    }

    public void SetField22(uint value)
    {
        this.flags = this.flags & ~0x03c00000u | value << 22 & 0x03c00000u;
    }

    public uint GetField26()
    {
        return (this.flags & 0x3c000000) >> 26;
    }

    public void SetField26(uint value)
    {
        this.flags = this.flags & ~0x3c000000u | value << 26 & 0x3c000000u;
    }

    public uint GetFlag30()
    {
        return (this.flags & 0x40000000) >> 30;
    }

    public void SetFlag30(uint value)
    {
        this.flags = this.flags & ~0x40000000u | value << 30 & 0x40000000u;
    }

    public uint GetFlag31()
    {
        return (this.flags & 0x80000000u) >> 31;
    }

    public void SetFlag31(uint value)
    {
        this.flags = this.flags & ~0x80000000u | value << 31 & 0x80000000u;
    }

    public PackedHeader Read(BinaryReader reader)
    {
        // The stream order matters: flags first, then the second word, then the three records.
        this.flags = reader.ReadUInt32();
        this.secondWord = reader.ReadUInt32();
        this.FirstRecord = new Record().ReadFrom(reader);
        this.SecondRecord = new Record().ReadFrom(reader);
        this.ThirdRecord = new Record().ReadFrom(reader);
        return this;
    }
}

/*
 * Treats one 32-bit word as three one-bit flags in bits 0 to 2 and a 29-bit value in bits 3 to 31.
 * ReadFrom fills the word from four bytes.
 */
using System;
using System.IO;

internal struct PackedFlags6
{
    private UInt32 bits;

    public UInt32 GetFlag0()
    {
        UInt32 gedp = bits & (1u << 0);

        return gedp;
    }

    public void SetFlag0(UInt32 value)
    {
        this.bits = (this.bits & ~(1u << 0)) | (value & (1u << 0));
    }

    public UInt32 GetFlag1()
    {
        UInt32 gedp = (bits & (1u << 1)) >> 1;

        return gedp;
    }

    public void SetFlag1(UInt32 value)
    {
        // Only the lowest bit of value is kept, so SetFlag1(2) clears the flag.
        this.bits = (this.bits & ~(1u << 1)) | ((value << 1) & (1u << 1));
    }

    public UInt32 GetFlag2()
    {
        UInt32 gedp = (bits & (1u << 2)) >> 2;

        return gedp;
    }

    public void SetFlag2(UInt32 value)
    {
        this.bits = (this.bits & ~(1u << 2)) | ((value << 2) & (1u << 2));
    }

    public UInt32 GetValue()
    {
        UInt32 gedp = (bits & 0xfffffff8u) >> 3;

        return gedp;
    }

    public void SetValue(UInt32 value)
    {
        // Bits above bit 28 of value are lost: SetValue(0x20000001) stores 1.
        this.bits = (this.bits & ~0xfffffff8u) | ((value << 3) & 0xfffffff8u);
    }

    public PackedFlags6 ReadFrom(BinaryReader reader)
    {
        bits = reader.ReadUInt32();

        return this;
    }
}

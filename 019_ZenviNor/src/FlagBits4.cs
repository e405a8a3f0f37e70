/*
 * Splits one 32-bit word into ten bit fields: bit 0, bits 1-4, 5, 6, 7-10, 11-12, 13-14, 15, 16-18
 * and 19-31. Each getter shifts the word right and masks it to the field's width. Each setter
 * clears the field, then ors in the value shifted into place and masked, so extra high bits of the
 * argument are dropped instead of spilling into neighbouring fields. Read loads the whole word
 * from a BinaryReader.
 */
using System;
using System.IO;

internal struct FlagBits4
{
    private UInt32 data0_6;

    /// <summary>
    /// Masks without shifting, which for bit 0 still yields 0 or 1.
    /// </summary>
    public UInt32 GetBit0()
    {
        return this.data0_6 & (1 << 0);
    }

    public void SetBit0(UInt32 value)
    {
        // The & binds tighter than |, so only the low bit of value is used. A value of 3 sets bit
        // 0, and 2 clears it.
        this.data0_6 = (UInt32)((this.data0_6 & ~(1 << 0)) | value & (1 << 0));
    }

    public UInt32 GetBits1To4()
    {
        return (this.data0_6 >> 1) & 0xf;
    }

    public void SetBits1To4(UInt32 value)
    {
        this.data0_6 = (UInt32)((this.data0_6 & ~(0xf << 1)) | ((value << 1) & (0xf << 1)));
    }

    public UInt32 GetBit5()
    {
        return (this.data0_6 >> 5) & 0x1;
    }

    public void SetBit5(UInt32 value)
    {
        this.data0_6 = (UInt32)((this.data0_6 & ~(0x1 << 5)) | ((value << 5) & (0x1 << 5)));
    }

    public UInt32 GetBit6()
    {
        return (this.data0_6 >> 6) & 0x1;
    }

    public void SetBit6(UInt32 value)
    {
        this.data0_6 = (UInt32)((this.data0_6 & ~(0x1 << 6)) | ((value << 6) & (0x1 << 6)));
    }

    public UInt32 GetBits7To10()
    {
        return (this.data0_6 >> 7) & 0xf;
    }

    public void SetBits7To10(UInt32 value)
    {
        this.data0_6 = (UInt32)((this.data0_6 & ~(0xf << 7)) | ((value << 7) & (0xf << 7)));
    }

    public UInt32 GetBits11To12()
    {
        return (this.data0_6 >> 11) & 0x3;
    }

    public void SetBits11To12(UInt32 value)
    {
        this.data0_6 = (UInt32)((this.data0_6 & ~(0x3 << 11)) | ((value << 11) & (0x3 << 11)));
    }

    public UInt32 GetBits13To14()
    {
        return (this.data0_6 >> 13) & 0x3;
    }

    public void SetBits13To14(UInt32 value)
    {
        this.data0_6 = (UInt32)((this.data0_6 & ~(0x3 << 13)) | ((value << 13) & (0x3 << 13)));
    }

    public UInt32 GetBit15()
    {
        return (this.data0_6 >> 15) & 0x1;
    }

    public void SetBit15(UInt32 value)
    {
        this.data0_6 = (UInt32)((this.data0_6 & ~(0x1 << 15)) | ((value << 15) & (0x1 << 15)));
    }

    public UInt32 GetBits16To18()
    {
        return (this.data0_6 >> 16) & 0x7;
    }

    public void SetBits16To18(UInt32 value)
    {
        this.data0_6 = (UInt32)((this.data0_6 & ~(0x7 << 16)) | ((value << 16) & (0x7 << 16)));
    }

    public UInt32 GetBits19To31()
    {
        // The 13-bit mask gives 0 to 8191. A word with only bit 31 set reads as 4096.
        return (this.data0_6 >> 19) & 0x1fff;
    }

    public void SetBits19To31(UInt32 value)
    {
        // A value of 0x2001 keeps its low 13 bits, 0x0001, so bit 19 is set and bits 20-31 are
        // cleared.
        this.data0_6 = (UInt32)((this.data0_6 & ~(0x1fff << 19)) | ((value << 19) & (0x1fff << 19)));
    }

    /// <summary>
    /// Overwrites every field from the next four bytes, which BinaryReader decodes little-endian,
    /// and returns a copy of the updated struct.
    /// </summary>
    public FlagBits4 Read(BinaryReader reader)
    {
        this.data0_6 = reader.ReadUInt32();
        return this;
    }
}

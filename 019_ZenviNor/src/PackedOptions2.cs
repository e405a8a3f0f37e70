/*
 * Splits one 32-bit word, loaded by Read from a BinaryReader, into 21 bit fields. Bits 0-6 hold
 * four small fields, bits 7-14 an 8-bit field, bits 15-22 single bits, bits 23-24 a 2-bit field,
 * and bits 25-31 single bits. Getters shift and mask, so each returns only its own field's range.
 * Setters clear the field before oring in the shifted, masked value, which leaves every other bit
 * unchanged.
 */
using System;
using System.IO;

internal struct PackedOptions2
{
    private UInt32 data0_19;

    /// <summary>
    /// Masks bit 0 in place without a shift, which still yields 0 or 1.
    /// </summary>
    public UInt32 GetBit0()
    {
        return this.data0_19 & (1 << 0);
    }

    public void SetBit0(UInt32 value)
    {
        // The & binds tighter than |, so only the low bit of value is ored in: SetBit0(2) clears
        // bit 0.
        this.data0_19 = (UInt32)((this.data0_19 & ~(1 << 0)) | value & (1 << 0));
    }

    public UInt32 GetBits1To2()
    {
        return (this.data0_19 >> 1) & 0x3;
    }

    public void SetBits1To2(UInt32 value)
    {
        // Only two bits fit, so a value of 3 reads back as 3 and a value of 4 stores 0.
        this.data0_19 = (UInt32)((this.data0_19 & ~(0x3 << 1)) | ((value << 1) & (0x3 << 1)));
    }

    public UInt32 GetBits3To4()
    {
        return (this.data0_19 >> 3) & 0x3;
    }

    public void SetBits3To4(UInt32 value)
    {
        this.data0_19 = (UInt32)((this.data0_19 & ~(0x3 << 3)) | ((value << 3) & (0x3 << 3)));
    }

    public UInt32 GetBits5To6()
    {
        return (this.data0_19 >> 5) & 0x3;
    }

    public void SetBits5To6(UInt32 value)
    {
        this.data0_19 = (UInt32)((this.data0_19 & ~(0x3 << 5)) | ((value << 5) & (0x3 << 5)));
    }

    /// <summary>
    /// Returns 0 to 255. A word of 0x00004080 gives (0x4080 &gt;&gt; 7) &amp; 0xff = 0x81.
    /// </summary>
    public UInt32 GetBits7To14()
    {
        return (this.data0_19 >> 7) & 0xff;
    }

    public void SetBits7To14(UInt32 value)
    {
        // Values above 255 are cut to their low eight bits, so 0x1ff stores 0xff and leaves bit 15
        // untouched.
        this.data0_19 = (UInt32)((this.data0_19 & ~(0xff << 7)) | ((value << 7) & (0xff << 7)));
    }

    public UInt32 GetBit15()
    {
        return (this.data0_19 >> 15) & 0x1;
    }

    public void SetBit15(UInt32 value)
    {
        this.data0_19 = (UInt32)((this.data0_19 & ~(0x1 << 15)) | ((value << 15) & (0x1 << 15)));
    }

    public UInt32 GetBit16()
    {
        return (this.data0_19 >> 16) & 0x1;
    }

    public void SetBit16(UInt32 value)
    {
        this.data0_19 = (UInt32)((this.data0_19 & ~(0x1 << 16)) | ((value << 16) & (0x1 << 16)));
    }

    public UInt32 GetBit17()
    {
        return (this.data0_19 >> 17) & 0x1;
    }

    public void SetBit17(UInt32 value)
    {
        this.data0_19 = (UInt32)((this.data0_19 & ~(0x1 << 17)) | ((value << 17) & (0x1 << 17)));
    }

    public UInt32 GetBit18()
    {
        return (this.data0_19 >> 18) & 0x1;
    }

    public void SetBit18(UInt32 value)
    {
        this.data0_19 = (UInt32)((this.data0_19 & ~(0x1 << 18)) | ((value << 18) & (0x1 << 18)));
    }

    public UInt32 GetBit19()
    {
        return (this.data0_19 >> 19) & 0x1;
    }

    public void SetBit19(UInt32 value)
    {
        this.data0_19 = (UInt32)((this.data0_19 & ~(0x1 << 19)) | ((value << 19) & (0x1 << 19)));
    }

    public UInt32 GetBit20()
    {
        return (this.data0_19 >> 20) & 0x1;
    }

    public void SetBit20(UInt32 value)
    {
        this.data0_19 = (UInt32)((this.data0_19 & ~(0x1 << 20)) | ((value << 20) & (0x1 << 20)));
    }

    public UInt32 GetBit21()
    {
        return (this.data0_19 >> 21) & 0x1;
    }

    public void SetBit21(UInt32 value)
    {
        this.data0_19 = (UInt32)((this.data0_19 & ~(0x1 << 21)) | ((value << 21) & (0x1 << 21)));
    }

    public UInt32 GetBit22()
    {
        return (this.data0_19 >> 22) & 0x1;
    }

    public void SetBit22(UInt32 value)
    {
        this.data0_19 = (UInt32)((this.data0_19 & ~(0x1 << 22)) | ((value << 22) & (0x1 << 22)));
    }

    public UInt32 GetBits23To24()
    {
        return (this.data0_19 >> 23) & 0x3;
    }

    public void SetBits23To24(UInt32 value)
    {
        // SetBits23To24(5) stores 1, the low two bits of 5, as 0x00800000 within the word.
        this.data0_19 = (UInt32)((this.data0_19 & ~(0x3 << 23)) | ((value << 23) & (0x3 << 23)));
    }

    public UInt32 GetBit25()
    {
        return (this.data0_19 >> 25) & 0x1;
    }

    public void SetBit25(UInt32 value)
    {
        this.data0_19 = (UInt32)((this.data0_19 & ~(0x1 << 25)) | ((value << 25) & (0x1 << 25)));
    }

    public UInt32 GetBit26()
    {
        return (this.data0_19 >> 26) & 0x1;
    }

    public void SetBit26(UInt32 value)
    {
        this.data0_19 = (UInt32)((this.data0_19 & ~(0x1 << 26)) | ((value << 26) & (0x1 << 26)));
    }

    public UInt32 GetBit27()
    {
        return (this.data0_19 >> 27) & 0x1;
    }

    public void SetBit27(UInt32 value)
    {
        this.data0_19 = (UInt32)((this.data0_19 & ~(0x1 << 27)) | ((value << 27) & (0x1 << 27)));
    }

    public UInt32 GetBit28()
    {
        return (this.data0_19 >> 28) & 0x1;
    }

    public void SetBit28(UInt32 value)
    {
        this.data0_19 = (UInt32)((this.data0_19 & ~(0x1 << 28)) | ((value << 28) & (0x1 << 28)));
    }

    public UInt32 GetBit29()
    {
        return (this.data0_19 >> 29) & 0x1;
    }

    public void SetBit29(UInt32 value)
    {
        this.data0_19 = (UInt32)((this.data0_19 & ~(0x1 << 29)) | ((value << 29) & (0x1 << 29)));
    }

    public UInt32 GetBit30()
    {
        return (this.data0_19 >> 30) & 0x1;
    }

    public void SetBit30(UInt32 value)
    {
        this.data0_19 = (UInt32)((this.data0_19 & ~(0x1 << 30)) | ((value << 30) & (0x1 << 30)));
    }

    public UInt32 GetBit31()
    {
        // A word read as 0x80000000 gives 1 here and 0 from every other getter.
        return (this.data0_19 >> 31) & 0x1;
    }

    public void SetBit31(UInt32 value)
    {
        // 0x1 << 31 is the int minimum and its complement is 0x7fffffff, so the clear step keeps
        // bits 0-30. SetBit31(1) on a zero word gives 0x80000000.
        this.data0_19 = (UInt32)((this.data0_19 & ~(0x1 << 31)) | ((value << 31) & (0x1 << 31)));
    }

    /// <summary>
    /// Replaces all 21 fields at once from the next four bytes, decoded little-endian by
    /// BinaryReader, and returns a copy of the updated struct.
    /// </summary>
    public PackedOptions2 Read(BinaryReader reader)
    {
        this.data0_19 = reader.ReadUInt32();
        return this;
    }
}

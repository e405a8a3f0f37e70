/*
 * Wraps one 32-bit word read from a binary stream and exposes it as bit fields. There are single
 * bits 0 to 7, 16 and 17, four-bit fields at bits 8 and 12, and a 14-bit field at bits 18 to 31.
 * Each getter masks its field and shifts it down to bit 0. Each setter clears the field, then
 * shifts the new value up and masks it. As a result, extra high bits in the argument are dropped
 * and neighbouring fields keep their values.
 */
using System;
using System.IO;

/// <summary>
/// Represents class bit opened with size equaled 32 bits
/// </summary>
internal struct FlagBits3
{
    // bit 0
    private UInt32 bits;
    public UInt32 GetBit0()
    {
        return (UInt32)(this.bits & 0x1);
    }
    public void SetBit0(UInt32 value)
    {
        // Clearing first lets a value of 0 turn the bit off; an OR on its own could only set bits.
        this.bits &= (~(UInt32)0x1);
        this.bits |= (value & 0x1);
    }

    // bit 1
    public UInt32 GetBit1()
    {
        return (UInt32)((this.bits & 0x2) >> 1);
    }
    public void SetBit1(UInt32 value)
    {
        this.bits &= (~(UInt32)0x2);
        this.bits |= (value << 1) & 0x2;
    }

    // bit 2
    public UInt32 GetBit2()
    {
        return (UInt32)((this.bits & 0x4) >> 2);
    }
    public void SetBit2(UInt32 value)
    {
        this.bits &= (~(UInt32)0x4);
        this.bits |= (value << 2) & 0x4;
    }

    // bit 3
    public UInt32 GetBit3()
    {
        return (UInt32)((this.bits & 0x8) >> 3);
    }
    public void SetBit3(UInt32 value)
    {
        this.bits &= (~(UInt32)0x8);
        this.bits |= (value << 3) & 0x8;
    }

    // bit 4
    public UInt32 GetBit4()
    {
        return (UInt32)((this.bits & 0x10) >> 4);
    }
    public void SetBit4(UInt32 value)
    {
        this.bits &= (~(UInt32)0x10);
        this.bits |= (value << 4) & 0x10;
    }

    // bit 5
    public UInt32 GetBit5()
    {
        return (UInt32)((this.bits & 0x20) >> 5);
    }
    public void SetBit5(UInt32 value)
    {
        this.bits &= (~(UInt32)0x20);
        this.bits |= (value << 5) & 0x20;
    }

    // bit 6
    public UInt32 GetBit6()
    {
        return (UInt32)((this.bits & 0x40) >> 6);
    }
    public void SetBit6(UInt32 value)
    {
        this.bits &= (~(UInt32)0x40);
        this.bits |= (value << 6) & 0x40;
    }

    // bit 7
    public UInt32 GetBit7()
    {
        return (UInt32)((this.bits & 0x80) >> 7);
    }
    public void SetBit7(UInt32 value)
    {
        this.bits &= (~(UInt32)0x80);
        this.bits |= (value << 7) & 0x80;
    }

    // bit 8 - 11
    public UInt32 GetNibble8()
    {
        return (UInt32)((this.bits & 0xF00) >> 8);
    }
    public void SetNibble8(UInt32 value)
    {
        this.bits &= (~(UInt32)0xF00);
        // Example: SetNibble8(0x1F) gives 0x1F00, which the mask reduces to 0xF00. GetNibble8 then
        // returns 15, and bit 12 is left untouched.
        this.bits |= (value << 8) & 0xF00;
    }

    // bit 12 - 15
    public UInt32 GetNibble12()
    {
        return (UInt32)((this.bits & 0xF000) >> 12);
    }
    public void SetNibble12(UInt32 value)
    {
        this.bits &= (~(UInt32)0xF000);
        this.bits |= (value << 12) & 0xF000;
    }

    // bit 16
    public UInt32 GetBit16()
    {
        return (UInt32)((this.bits & 0x10000) >> 16);
    }
    public void SetBit16(UInt32 value)
    {
        this.bits &= (~(UInt32)0x10000);
        this.bits |= (value << 16) & 0x10000;
    }

    // bit 17
    public UInt32 GetBit17()
    {
        return (UInt32)((this.bits & 0x20000)>> 17);
    }
    public void SetBit17(UInt32 value)
    {
        this.bits &= (~(UInt32)0x20000);
        this.bits |= (value << 17) & 0x20000;
    }

    // bit 18 - 31
    public UInt32 GetHighBits()
    {
        // Fourteen bits remain after the shift, so the result ranges from 0 to 16383.
        return (UInt32)((this.bits & 0xFFFC0000) >> 18);
    }
    public void SetHighBits(UInt32 value)
    {
        // 0x3FFFF keeps bits 0 to 17, which is exactly the complement of the high field's mask.
        this.bits &= 0x3FFFF;
        // The shift by 18 pushes the argument's top 18 bits out of the word, so only its low 14
        // bits are stored.
        this.bits |= (value << 18) & 0xFFFC0000;
    }

    /// <summary>
    /// Replaces the whole word with the next four bytes; the value returned is a copy of the
    /// struct.
    /// </summary>
    public FlagBits3 ReadFrom(BinaryReader reader)
    {
        this.bits = reader.ReadUInt32();
        return this;
    }

}

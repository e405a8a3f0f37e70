/*
 * Keeps 64 bits of flags as four 16-bit words that ReadFrom loads from a BinaryReader. It has
 * getter and setter pairs for every bit of the first two words, for bits 0 to 11 and a 4-bit field
 * of the third word, and for the whole fourth word. The single-bit getters mask their bit and
 * shift it down to bit 0, so they return 0 or 1. Each setter clears its target bits and ORs in the
 * value moved into place and masked, so bits outside the target never change. Getters and setters
 * work only on the stored words and never touch a reader.
 */
using System.IO;

/// <summary>
/// A mutable struct: setters or ReadFrom called on a copy, such as a value returned from a
/// property, change only that copy.
/// </summary>
internal struct PackedFlags47
{
    /// <summary>
    /// fields1 to fields4 back the Word0 to Word3 accessors in order.
    /// </summary>
    private ushort fields1;
    private ushort fields2;
    private ushort fields3;
    private ushort fields4;

    public ushort GetWord0Bit0()
    {
        // Bit 0 needs no shift: fields1 = 0x0003 returns 1.
        return (ushort)(fields1 & 1);
    }

    public void SetWord0Bit0(ushort value)
    {
        // Only the lowest bit of value counts: value 2 clears bit 0 and value 3 sets it. The mask
        // 0xFFFE keeps bits 1 to 15.
        fields1 = (ushort)(((uint)fields1 & 0xFFFEu) | ((uint)value & 1u));
    }

    public ushort GetWord0Bit1()
    {
        // fields1 = 0x0006 gives (0x0006 & 2) >> 1 = 1.
        return (ushort)((fields1 & 2) >> 1);
    }

    public void SetWord0Bit1(ushort value)
    {
        // Shifting before masking drops the higher bits of value: value 1 becomes 2 and is kept,
        // while value 2 becomes 4 and is masked off, which clears bit 1.
        fields1 = (ushort)(((uint)fields1 & 0xFFFDu) | (((uint)value << 1) & 2u));
    }

    public ushort GetWord0Bit2()
    {
        return (ushort)((fields1 & 4) >> 2);
    }

    public void SetWord0Bit2(ushort value)
    {
        fields1 = (ushort)(((uint)fields1 & 0xFFFBu) | (((uint)value << 2) & 4u));
    }

    public ushort GetWord0Bit3()
    {
        // fields1 = 0x0008 returns 1 and 0x0007 returns 0, since only bit 3 is tested.
        return (ushort)((fields1 & 8) >> 3);
    }

    public void SetWord0Bit3(ushort value)
    {
        fields1 = (ushort)(((uint)fields1 & 0xFFF7u) | (((uint)value << 3) & 8u));
    }

    public ushort GetWord0Bit4()
    {
        return (ushort)((fields1 & 0x10) >> 4);
    }

    public void SetWord0Bit4(ushort value)
    {
        // Value 1 on fields1 = 0x0001 gives 0x0011; value 0 on 0x0011 gives 0x0001 again.
        fields1 = (ushort)(((uint)fields1 & 0xFFEFu) | (((uint)value << 4) & 0x10u));
    }

    public ushort GetWord0Bit5()
    {
        return (ushort)((fields1 & 0x20) >> 5);
    }

    public void SetWord0Bit5(ushort value)
    {
        fields1 = (ushort)(((uint)fields1 & 0xFFDFu) | (((uint)value << 5) & 0x20u));
    }

    public ushort GetWord0Bit6()
    {
        return (ushort)((fields1 & 0x40) >> 6);
    }

    public void SetWord0Bit6(ushort value)
    {
        fields1 = (ushort)(((uint)fields1 & 0xFFBFu) | (((uint)value << 6) & 0x40u));
    }

    public ushort GetWord0Bit7()
    {
        return (ushort)((fields1 & 0x80) >> 7);
    }

    public void SetWord0Bit7(ushort value)
    {
        // 0xFF7F is the complement of 0x80 within 16 bits; the uint casts keep the arithmetic in
        // 32 bits before it is narrowed back to ushort.
        fields1 = (ushort)(((uint)fields1 & 0xFF7Fu) | (((uint)value << 7) & 0x80u));
    }

    public ushort GetWord0Bit8()
    {
        return (ushort)((fields1 & 0x100) >> 8);
    }

    public void SetWord0Bit8(ushort value)
    {
        // Crossing into the high byte: value 1 on 0x00FF gives 0x01FF.
        fields1 = (ushort)(((uint)fields1 & 0xFEFFu) | (((uint)value << 8) & 0x100u));
    }

    public ushort GetWord0Bit9()
    {
        return (ushort)((fields1 & 0x200) >> 9);
    }

    public void SetWord0Bit9(ushort value)
    {
        fields1 = (ushort)(((uint)fields1 & 0xFDFFu) | (((uint)value << 9) & 0x200u));
    }

    public ushort GetWord0Bit10()
    {
        return (ushort)((fields1 & 0x400) >> 10);
    }

    public void SetWord0Bit10(ushort value)
    {
        fields1 = (ushort)(((uint)fields1 & 0xFBFFu) | (((uint)value << 10) & 0x400u));
    }

    public ushort GetWord0Bit11()
    {
        return (ushort)((fields1 & 0x800) >> 11);
    }

    public void SetWord0Bit11(ushort value)
    {
        fields1 = (ushort)(((uint)fields1 & 0xF7FFu) | (((uint)value << 11) & 0x800u));
    }

    public ushort GetWord0Bit12()
    {
        // fields1 = 0x1800 returns 1 here and also 1 from GetWord0Bit11.
        return (ushort)((fields1 & 0x1000) >> 12);
    }

    public void SetWord0Bit12(ushort value)
    {
        fields1 = (ushort)(((uint)fields1 & 0xEFFFu) | (((uint)value << 12) & 0x1000u));
    }

    public ushort GetWord0Bit13()
    {
        return (ushort)((fields1 & 0x2000) >> 13);
    }

    public void SetWord0Bit13(ushort value)
    {
        fields1 = (ushort)(((uint)fields1 & 0xDFFFu) | (((uint)value << 13) & 0x2000u));
    }

    public ushort GetWord0Bit14()
    {
        return (ushort)((fields1 & 0x4000) >> 14);
    }

    public void SetWord0Bit14(ushort value)
    {
        fields1 = (ushort)(((uint)fields1 & 0xBFFFu) | (((uint)value << 14) & 0x4000u));
    }

    public ushort GetWord0Bit15()
    {
        // The top bit: fields1 = 0x8000 returns 1. The field is unsigned, so the shift brings in
        // no sign bits.
        return (ushort)((fields1 & 0x8000) >> 15);
    }

    public void SetWord0Bit15(ushort value)
    {
        // Value 1 on 0x7FFF yields 0xFFFF.
        fields1 = (ushort)(((uint)fields1 & 0x7FFFu) | (((uint)value << 15) & 0x8000u));
    }

    public ushort GetWord1Bit0()
    {
        // The Word1 accessors repeat the Word0 layout on fields2; writing one word never changes
        // another.
        return (ushort)(fields2 & 1);
    }

    public void SetWord1Bit0(ushort value)
    {
        fields2 = (ushort)(((uint)fields2 & 0xFFFEu) | ((uint)value & 1u));
    }

    public ushort GetWord1Bit1()
    {
        return (ushort)((fields2 & 2) >> 1);
    }

    public void SetWord1Bit1(ushort value)
    {
        fields2 = (ushort)(((uint)fields2 & 0xFFFDu) | (((uint)value << 1) & 2u));
    }

    public ushort GetWord1Bit2()
    {
        return (ushort)((fields2 & 4) >> 2);
    }

    public void SetWord1Bit2(ushort value)
    {
        fields2 = (ushort)(((uint)fields2 & 0xFFFBu) | (((uint)value << 2) & 4u));
    }

    public ushort GetWord1Bit3()
    {
        return (ushort)((fields2 & 8) >> 3);
    }

    public void SetWord1Bit3(ushort value)
    {
        fields2 = (ushort)(((uint)fields2 & 0xFFF7u) | (((uint)value << 3) & 8u));
    }

    public ushort GetWord1Bit4()
    {
        return (ushort)((fields2 & 0x10) >> 4);
    }

    public void SetWord1Bit4(ushort value)
    {
        // Value 0x11 sets bit 4, because (0x11 << 4) & 0x10 is 0x10.
        fields2 = (ushort)(((uint)fields2 & 0xFFEFu) | (((uint)value << 4) & 0x10u));
    }

    public ushort GetWord1Bit5()
    {
        return (ushort)((fields2 & 0x20) >> 5);
    }

    public void SetWord1Bit5(ushort value)
    {
        fields2 = (ushort)(((uint)fields2 & 0xFFDFu) | (((uint)value << 5) & 0x20u));
    }

    public ushort GetWord1Bit6()
    {
        return (ushort)((fields2 & 0x40) >> 6);
    }

    public void SetWord1Bit6(ushort value)
    {
        fields2 = (ushort)(((uint)fields2 & 0xFFBFu) | (((uint)value << 6) & 0x40u));
    }

    public ushort GetWord1Bit7()
    {
        return (ushort)((fields2 & 0x80) >> 7);
    }

    public void SetWord1Bit7(ushort value)
    {
        fields2 = (ushort)(((uint)fields2 & 0xFF7Fu) | (((uint)value << 7) & 0x80u));
    }

    public ushort GetWord1Bit8()
    {
        return (ushort)((fields2 & 0x100) >> 8);
    }

    public void SetWord1Bit8(ushort value)
    {
        fields2 = (ushort)(((uint)fields2 & 0xFEFFu) | (((uint)value << 8) & 0x100u));
    }

    public ushort GetWord1Bit9()
    {
        return (ushort)((fields2 & 0x200) >> 9);
    }

    public void SetWord1Bit9(ushort value)
    {
        // Value 1 on fields2 = 0x0000 gives 0x0200.
        fields2 = (ushort)(((uint)fields2 & 0xFDFFu) | (((uint)value << 9) & 0x200u));
    }

    public ushort GetWord1Bit10()
    {
        return (ushort)((fields2 & 0x400) >> 10);
    }

    public void SetWord1Bit10(ushort value)
    {
        fields2 = (ushort)(((uint)fields2 & 0xFBFFu) | (((uint)value << 10) & 0x400u));
    }

    public ushort GetWord1Bit11()
    {
        return (ushort)((fields2 & 0x800) >> 11);
    }

    public void SetWord1Bit11(ushort value)
    {
        fields2 = (ushort)(((uint)fields2 & 0xF7FFu) | (((uint)value << 11) & 0x800u));
    }

    public ushort GetWord1Bit12()
    {
        return (ushort)((fields2 & 0x1000) >> 12);
    }

    public void SetWord1Bit12(ushort value)
    {
        fields2 = (ushort)(((uint)fields2 & 0xEFFFu) | (((uint)value << 12) & 0x1000u));
    }

    public ushort GetWord1Bit13()
    {
        return (ushort)((fields2 & 0x2000) >> 13);
    }

    public void SetWord1Bit13(ushort value)
    {
        fields2 = (ushort)(((uint)fields2 & 0xDFFFu) | (((uint)value << 13) & 0x2000u));
    }

    public ushort GetWord1Bit14()
    {
        // fields2 = 0x4001 returns 1 here and also 1 from GetWord1Bit0.
        return (ushort)((fields2 & 0x4000) >> 14);
    }

    public void SetWord1Bit14(ushort value)
    {
        fields2 = (ushort)(((uint)fields2 & 0xBFFFu) | (((uint)value << 14) & 0x4000u));
    }

    public ushort GetWord1Bit15()
    {
        return (ushort)((fields2 & 0x8000) >> 15);
    }

    public void SetWord1Bit15(ushort value)
    {
        // Value 0 on fields2 = 0xFFFF gives 0x7FFF.
        fields2 = (ushort)(((uint)fields2 & 0x7FFFu) | (((uint)value << 15) & 0x8000u));
    }

    public ushort GetWord2Bit0()
    {
        return (ushort)(fields3 & 1);
    }

    public void SetWord2Bit0(ushort value)
    {
        // Word 2 has single-bit accessors only for bits 0 to 11; bits 12 to 15 are handled
        // together as the nibble below.
        fields3 = (ushort)(((uint)fields3 & 0xFFFEu) | ((uint)value & 1u));
    }

    public ushort GetWord2Bit1()
    {
        return (ushort)((fields3 & 2) >> 1);
    }

    public void SetWord2Bit1(ushort value)
    {
        fields3 = (ushort)(((uint)fields3 & 0xFFFDu) | (((uint)value << 1) & 2u));
    }

    public ushort GetWord2Bit2()
    {
        return (ushort)((fields3 & 4) >> 2);
    }

    public void SetWord2Bit2(ushort value)
    {
        fields3 = (ushort)(((uint)fields3 & 0xFFFBu) | (((uint)value << 2) & 4u));
    }

    public ushort GetWord2Bit3()
    {
        return (ushort)((fields3 & 8) >> 3);
    }

    public void SetWord2Bit3(ushort value)
    {
        fields3 = (ushort)(((uint)fields3 & 0xFFF7u) | (((uint)value << 3) & 8u));
    }

    public ushort GetWord2Bit4()
    {
        return (ushort)((fields3 & 0x10) >> 4);
    }

    public void SetWord2Bit4(ushort value)
    {
        fields3 = (ushort)(((uint)fields3 & 0xFFEFu) | (((uint)value << 4) & 0x10u));
    }

    public ushort GetWord2Bit5()
    {
        return (ushort)((fields3 & 0x20) >> 5);
    }

    public void SetWord2Bit5(ushort value)
    {
        // Value 1 on fields3 = 0x0000 gives 0x0020.
        fields3 = (ushort)(((uint)fields3 & 0xFFDFu) | (((uint)value << 5) & 0x20u));
    }

    public ushort GetWord2Bit6()
    {
        return (ushort)((fields3 & 0x40) >> 6);
    }

    public void SetWord2Bit6(ushort value)
    {
        fields3 = (ushort)(((uint)fields3 & 0xFFBFu) | (((uint)value << 6) & 0x40u));
    }

    public ushort GetWord2Bit7()
    {
        return (ushort)((fields3 & 0x80) >> 7);
    }

    public void SetWord2Bit7(ushort value)
    {
        fields3 = (ushort)(((uint)fields3 & 0xFF7Fu) | (((uint)value << 7) & 0x80u));
    }

    public ushort GetWord2Bit8()
    {
        return (ushort)((fields3 & 0x100) >> 8);
    }

    public void SetWord2Bit8(ushort value)
    {
        fields3 = (ushort)(((uint)fields3 & 0xFEFFu) | (((uint)value << 8) & 0x100u));
    }

    public ushort GetWord2Bit9()
    {
        return (ushort)((fields3 & 0x200) >> 9);
    }

    public void SetWord2Bit9(ushort value)
    {
        fields3 = (ushort)(((uint)fields3 & 0xFDFFu) | (((uint)value << 9) & 0x200u));
    }

    public ushort GetWord2Bit10()
    {
        return (ushort)((fields3 & 0x400) >> 10);
    }

    public void SetWord2Bit10(ushort value)
    {
        fields3 = (ushort)(((uint)fields3 & 0xFBFFu) | (((uint)value << 10) & 0x400u));
    }

    public ushort GetWord2Bit11()
    {
        return (ushort)((fields3 & 0x800) >> 11);
    }

    public void SetWord2Bit11(ushort value)
    {
        // Bits 12 to 15 are kept: fields3 = 0xF000 with value 1 becomes 0xF800.
        fields3 = (ushort)(((uint)fields3 & 0xF7FFu) | (((uint)value << 11) & 0x800u));
    }

    public ushort GetWord2Nibble3()
    {
        // Returns bits 12 to 15 as a number from 0 to 15: 0xA123 gives 10.
        return (ushort)((fields3 & 0xF000) >> 12);
    }

    public void SetWord2Nibble3(ushort value)
    {
        // Only the low four bits of value survive: value 0x13 stores 3, so 0x0FFF becomes 0x3FFF,
        // with the mask 0x0FFF keeping bits 0 to 11.
        fields3 = (ushort)(((uint)fields3 & 0x0FFFu) | (((uint)value << 12) & 0xF000u));
    }

    public ushort GetWord3()
    {
        return fields4;
    }

    public void SetWord3(ushort value)
    {
        // 0xFFFF0000 keeps no bits of a 16-bit field, so the result is value itself: 0x1234 is
        // stored whatever fields4 held before.
        fields4 = (ushort)(((uint)fields4 & 0xFFFF0000u) | ((uint)value & 0xFFFFu));
    }

    public PackedFlags47 ReadFrom(BinaryReader reader)
    {
        // BinaryReader reads each UInt16 little-endian, so the stream bytes 34 12 put 0x1234 into
        // fields1. Eight bytes are consumed in word order.
        fields1 = reader.ReadUInt16();
        fields2 = reader.ReadUInt16();
        fields3 = reader.ReadUInt16();
        // If the stream ends early, ReadUInt16 throws, and the words already read stay
        // overwritten.
        fields4 = reader.ReadUInt16();
        // Returns a copy of the loaded struct; the instance it was called on holds the same
        // values.
        return this;
    }
}

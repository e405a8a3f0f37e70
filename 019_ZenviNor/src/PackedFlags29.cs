/*
 * Packs sub-fields into one 32-bit word, plus a separate Extra word. GetBit0 returns bits 0 to 3,
 * GetNibble returns bits 4 to 7, and bits 8 to 15 each have their own accessor. GetHighWord
 * returns bits 16 to 31. Each setter clears its field with a mask and ORs in the value masked to
 * the field width, so extra argument bits are dropped and other fields stay untouched.
 */
using System.IO;

internal struct PackedFlags29
{
    private uint bits;
    public uint Extra;

    public uint GetBit0()
    {
        return bits & 0xFu;
    }

    public void SetBit0(uint value)
    {
        // Widening to long lets the negative mask clear only the low four bits; SetBit0(0x1F)
        // stores 0xF.
        bits = (uint)((long)bits & -16L) | (value & 0xFu);
    }

    public uint GetNibble()
    {
        return (bits & 0xF0u) >> 4;
    }

    public void SetNibble(uint value)
    {
        bits = (uint)((long)bits & -241L) | (value << 4 & 0xF0u);
    }

    public uint GetBit8()
    {
        return (bits & 0x100u) >> 8;
    }

    public void SetBit8(uint value)
    {
        bits = (uint)((long)bits & -257L) | (value << 8 & 0x100u);
    }

    public uint GetBit9()
    {
        return (bits & 0x200u) >> 9;
    }

    public void SetBit9(uint value)
    {
        bits = (uint)((long)bits & -513L) | (value << 9 & 0x200u);
    }

    public uint GetBit10()
    {
        return (bits & 0x400u) >> 10;
    }

    public void SetBit10(uint value)
    {
        bits = (uint)((long)bits & -1025L) | (value << 10 & 0x400u);
    }

    public uint GetBit11()
    {
        return (bits & 0x800u) >> 11;
    }

    public void SetBit11(uint value)
    {
        bits = (uint)((long)bits & -2049L) | (value << 11 & 0x800u);
    }

    public uint GetBit12()
    {
        return (bits & 0x1000u) >> 12;
    }

    public void SetBit12(uint value)
    {
        bits = (uint)((long)bits & -4097L) | (value << 12 & 0x1000u);
    }

    public uint GetBit13()
    {
        return (bits & 0x2000u) >> 13;
    }

    public void SetBit13(uint value)
    {
        bits = (uint)((long)bits & -8193L) | (value << 13 & 0x2000u);
    }

    public uint GetBit14()
    {
        return (bits & 0x4000u) >> 14;
    }

    public void SetBit14(uint value)
    {
        bits = (uint)((long)bits & -16385L) | (value << 14 & 0x4000u);
    }

    public uint GetBit15()
    {
        return (bits & 0x8000u) >> 15;
    }

    public void SetBit15(uint value)
    {
        bits = (uint)((long)bits & -32769L) | (value << 15 & 0x8000u);
    }

    public uint GetHighWord()
    {
        return (bits & 0xFFFF0000u) >> 16;
    }

    public void SetHighWord(uint value)
    {
        // Keeps bits 0 to 15 and replaces the top half: 0x12345678 with SetHighWord(0xABCD)
        // becomes 0xABCD5678.
        bits = (uint)((long)bits & 0xFFFF) | (value << 16 & 0xFFFF0000u);
    }

    /// <summary>
    /// Reads the packed word and then Extra as two UInt32 values, and returns a copy of the filled
    /// struct.
    /// </summary>
    public PackedFlags29 ReadFlags(BinaryReader binaryReader)
    {
        bits = binaryReader.ReadUInt32();
        Extra = binaryReader.ReadUInt32();
        return this;
    }
}

/*
 * Packs several one-bit flags and two five-bit fields into the low 16 bits of a single 32-bit word
 * read from a binary stream. Each getter masks its bits and shifts them down. Each setter clears
 * its own bits and ORs in the new value masked to the field width, so bits it does not own,
 * including bits 16 to 31, are kept.
 */
using System.IO;

internal struct PackedFlags45
{
    private uint data;

    public uint GetFlagBit0()
    {
        return data & 1;
    }

    public void SetFlagBit0(uint order)
    {
        data = (data & 0xFFFFFFFE) | (order & 1);
    }

    public uint GetFlagBit1()
    {
        return (data & 2) >> 1;
    }

    public void SetFlagBit1(uint pack)
    {
        data = (data & 0xFFFFFFFD) | ((pack << 1) & 2);
    }

    public uint GetFlagBit2()
    {
        return (data & 4) >> 2;
    }

    public void SetFlagBit2(uint rlencode)
    {
        data = (data & 0xFFFFFFFB) | ((rlencode << 2) & 4);
    }

    public uint GetFieldBits3To7()
    {
        return (data & 0xF8) >> 3;
    }

    /// <summary>
    /// Values wider than five bits are cut off: 37 (binary 100101) is stored and read back as 5.
    /// </summary>
    public void SetFieldBits3To7(uint unused)
    {
        data = (data & 0xFFFFFF07) | ((unused << 3) & 0xF8);
    }

    public uint GetFlagBit8()
    {
        return (data & 0x100) >> 8;
    }

    public void SetFlagBit8(uint hor)
    {
        data = (data & 0xFFFFFEFF) | ((hor << 8) & 0x100);
    }

    public uint GetFlagBit9()
    {
        return (data & 0x200) >> 9;
    }

    public void SetFlagBit9(uint ver)
    {
        data = (data & 0xFFFFFDFF) | ((ver << 9) & 0x200);
    }

    public uint GetFlagBit10()
    {
        return (data & 0x400) >> 10;
    }

    public void SetFlagBit10(uint rev)
    {
        data = (data & 0xFFFFFBFF) | ((rev << 10) & 0x400);
    }

    public uint GetFieldBits11To15()
    {
        return (data & 0xF800) >> 11;
    }

    public void SetFieldBits11To15(uint resBits)
    {
        data = (data & 0xFFFF07FF) | ((resBits << 11) & 0xF800);
    }

    /// <summary>
    /// Replaces all 32 bits with the next four bytes, read little-endian by BinaryReader, and
    /// returns a copy of the struct.
    /// </summary>
    public PackedFlags45 ReadFrom(BinaryReader reader)
    {
        data = reader.ReadUInt32();
        return this;
    }
}

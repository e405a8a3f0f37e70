/// <summary>
/// Packs a 32-bit word of fields next to four plain fields and reads all of them from a binary
/// stream. Bits 0–15 hold a 16-bit value, bits 16 to 24 and bit 31 each hold one flag, and bits
/// 25–30 hold a six-bit field. Each setter changes only its own bits and leaves the rest of the
/// word as it was.
/// </summary>
internal struct PackedFlags11
{
    private uint bits;
    public int index;
    public uint offset;
    public uint length;
    public uint checksum;

    /// <summary>
    /// Returns bits 0–15; for example, a word of 0x00012345 gives 0x2345.
    /// </summary>
    public uint GetLowWord()
    {
        return bits & 0xFFFFu;
    }

    /// <summary>
    /// Keeps the upper 16 bits and drops any value bits above bit 15, so 0x12345 stores 0x2345.
    /// </summary>
    public void SetLowWord(uint value)
    {
        bits = (bits & 0xFFFF0000u) | (value & 0xFFFFu);
    }

    public uint GetFlagBit16()
    {
        return (bits & 0x10000u) >> 16;
    }

    /// <summary>
    /// The single-flag setters store only bit 0 of the value: 2 stores 0 and 3 stores 1.
    /// </summary>
    public void SetFlagBit16(uint value)
    {
        bits = (bits & 0xFFFEFFFFu) | ((value << 16) & 0x10000u);
    }

    public uint GetFlagBit17()
    {
        return (bits & 0x20000u) >> 17;
    }

    public void SetFlagBit17(uint value)
    {
        bits = (bits & 0xFFFDFFFFu) | ((value << 17) & 0x20000u);
    }

    public uint GetFlagBit18()
    {
        return (bits & 0x40000u) >> 18;
    }

    public void SetFlagBit18(uint value)
    {
        bits = (bits & 0xFFFBFFFFu) | ((value << 18) & 0x40000u);
    }

    public uint GetFlagBit19()
    {
        return (bits & 0x80000u) >> 19;
    }

    public void SetFlagBit19(uint value)
    {
        bits = (bits & 0xFFF7FFFFu) | ((value << 19) & 0x80000u);
    }

    public uint GetFlagBit20()
    {
        return (bits & 0x100000u) >> 20;
    }

    public void SetFlagBit20(uint value)
    {
        bits = (bits & 0xFFEFFFFFu) | ((value << 20) & 0x100000u);
    }

    public uint GetFlagBit21()
    {
        return (bits & 0x200000u) >> 21;
    }

    public void SetFlagBit21(uint value)
    {
        bits = (bits & 0xFFDFFFFFu) | ((value << 21) & 0x200000u);
    }

    public uint GetFlagBit22()
    {
        return (bits & 0x400000u) >> 22;
    }

    public void SetFlagBit22(uint value)
    {
        bits = (bits & 0xFFBFFFFFu) | ((value << 22) & 0x400000u);
    }

    public uint GetFlagBit23()
    {
        return (bits & 0x800000u) >> 23;
    }

    public void SetFlagBit23(uint value)
    {
        bits = (bits & 0xFF7FFFFFu) | ((value << 23) & 0x800000u);
    }

    public uint GetFlagBit24()
    {
        return (bits & 0x1000000u) >> 24;
    }

    public void SetFlagBit24(uint value)
    {
        bits = (bits & 0xFEFFFFFFu) | ((value << 24) & 0x1000000u);
    }

    public uint GetFlagBits25To30()
    {
        return (bits & 0x7E000000u) >> 25;
    }

    /// <summary>
    /// Only the low six bits of value are kept: 0x45 is stored as 5, and the getter returns 0 to
    /// 63.
    /// </summary>
    public void SetFlagBits25To30(uint value)
    {
        bits = (bits & 0x81FFFFFFu) | ((value << 25) & 0x7E000000u);
    }

    public uint GetFlagBit31()
    {
        return (bits & 0x80000000u) >> 31;
    }

    /// <summary>
    /// Shifting by 31 leaves only bit 0 of value in the top bit.
    /// </summary>
    public void SetFlagBit31(uint value)
    {
        bits = (bits & 0x7FFFFFFFu) | ((value << 31) & 0x80000000u);
    }

    /// <summary>
    /// Reads 20 little-endian bytes: the packed word, then index, offset, length and checksum. It
    /// sets the fields of the instance it is called on and returns a copy of that struct.
    /// </summary>
    public PackedFlags11 Read(System.IO.BinaryReader reader)
    {
        bits = reader.ReadUInt32();
        index = reader.ReadInt32();
        offset = reader.ReadUInt32();
        length = reader.ReadUInt32();
        checksum = reader.ReadUInt32();
        return this;
    }
}

/*
 * A fixed binary header: one packed 32-bit word of bit fields, a second 32-bit word, then three
 * Records. The bit fields cover bits 0–3, 4–7, 8–10, 11, 12–14, 15 and 16–31. Each setter masks
 * the value to its field's width and keeps the other bits intact.
 */
using System.IO;

internal struct PackedHeader21
{
    /// <summary>
    /// The negative constants in the setters are complements of the field masks. For example, -16
    /// is ~0xF and -241 is ~0xF0.
    /// </summary>
    private uint packedBits;

    public uint SecondWord;

    public Record FirstReference;

    public Record SecondReference;

    public Record ThirdReference;

    public uint GetLowNibble()
    {
        return packedBits & 15u;
    }

    public void SetLowNibble(uint value)
    {
        // Extra high bits are dropped: SetLowNibble(0x1F) stores 0xF.
        packedBits = (uint)(packedBits & -16) | (value & 0xFu);
    }

    public uint GetHighNibble()
    {
        return (packedBits & 0xF0u) >> 4;
    }

    public void SetHighNibble(uint value)
    {
        // The value is shifted into place before masking, so SetHighNibble(0x12) stores 0x2 in
        // bits 4–7.
        packedBits = (uint)(packedBits & -241) | ((value << 4) & 0xF0u);
    }

    public uint GetBits8To10()
    {
        return (packedBits & 0x700u) >> 8;
    }

    public void SetBits8To10(uint value)
    {
        packedBits = (uint)(packedBits & -1793) | ((value << 8) & 0x700u);
    }

    public uint GetBit11()
    {
        return (packedBits & 0x800u) >> 11;
    }

    public void SetBit11(uint value)
    {
        packedBits = (uint)(packedBits & -2049) | ((value << 11) & 0x800u);
    }

    public uint GetBits12To14()
    {
        return (packedBits & 0x7000u) >> 12;
    }

    public void SetBits12To14(uint value)
    {
        packedBits = (uint)(packedBits & -28673) | ((value << 12) & 0x7000u);
    }

    public uint GetBit15()
    {
        return (packedBits & 0x8000u) >> 15;
    }

    public void SetBit15(uint value)
    {
        packedBits = (uint)(packedBits & -32769) | ((value << 15) & 0x8000u);
    }

    public uint GetHighWord()
    {
        return (uint)(packedBits & -65536) >> 16;
    }

    public void SetHighWord(uint value)
    {
        packedBits = (packedBits & 0xFFFFu) | ((value << 16) & 0xFFFF0000u);
    }

    /// <summary>
    /// Reads 4 + 4 bytes, then three Records in a fixed order. Because this is a struct, callers
    /// should use the returned copy.
    /// </summary>
    public PackedHeader21 ReadFrom(BinaryReader reader)
    {
        packedBits = reader.ReadUInt32();
        SecondWord = reader.ReadUInt32();
        Record record = default(Record);
        FirstReference = record.ReadFrom(reader);
        record = default(Record);
        SecondReference = record.ReadFrom(reader);
        record = default(Record);
        ThirdReference = record.ReadFrom(reader);
        return this;
    }
}

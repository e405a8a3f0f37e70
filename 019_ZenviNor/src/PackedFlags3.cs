/*
 * Packs six fields into one 32-bit word: bits 0–3, 4–19, 20–27, 28–29, 30 and 31. Each getter
 * masks its field and shifts it down. Each setter clears its field and ORs in the new value,
 * shifted and masked. Read fills the word, a second uint and a Record from the stream in that
 * order.
 */
using System.IO;

internal struct PackedFlags3
{
    private uint bits;

    public uint extraValue;

    public Record payload;

    public uint GetLowNibble()
    {
        return bits & 0xFu;
    }

    public void SetLowNibble(uint value)
    {
        bits = (uint)((bits & 0xFFFFFFFFFFFFFFF0uL) | (value & 0xFu));
    }

    public uint GetMiddleBits()
    {
        return (bits & 0xFFFF0u) >> 4;
    }

    public void SetMiddleBits(uint value)
    {
        // Value bits beyond the field's 16 are dropped: 0x12345 stores 0x2345.
        bits = (uint)((bits & 0xFFFFFFFFFFF0000FuL) | ((value << 4) & 0xFFFF0u));
    }

    public uint GetUpperBits()
    {
        return (bits & 0xFF00000u) >> 20;
    }

    public void SetUpperBits(uint value)
    {
        bits = (uint)((bits & 0xFFFFFFFFF00FFFFFuL) | ((value << 20) & 0xFF00000u));
    }

    public uint GetTopBits()
    {
        return (bits & 0x30000000u) >> 28;
    }

    public void SetTopBits(uint value)
    {
        bits = (uint)((bits & 0xFFFFFFFFCFFFFFFFuL) | ((value << 28) & 0x30000000u));
    }

    public uint GetBit30()
    {
        return (bits & 0x40000000u) >> 30;
    }

    public void SetBit30(uint value)
    {
        bits = (uint)((bits & 0xFFFFFFFFBFFFFFFFuL) | ((value << 30) & 0x40000000u));
    }

    public uint GetSignBit()
    {
        return (uint)(bits & 0xFFFFFFFF80000000uL) >> 31;
    }

    public void SetSignBit(uint value)
    {
        bits = (uint)((bits & 0x7FFFFFFFu) | ((value << 31) & 0xFFFFFFFF80000000uL));
    }

    public PackedFlags3 Read(BinaryReader reader)
    {
        bits = reader.ReadUInt32();
        extraValue = reader.ReadUInt32();
        payload = default(Record).ReadFrom(reader);
        // Returns a copy of the filled struct, so callers keep the result of
        // default(PackedFlags3).Read(reader).
        return this;
    }
}

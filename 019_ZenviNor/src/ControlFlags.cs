/*
 * Holds a 32-bit word split into bit fields at bits 0–3, 4–6, 7, 8, 9, 10–11, 12, 13 and 14–31,
 * followed by a Size word and an Extension record, and Read fills all three in that stream order.
 */
using System.IO;

internal struct ControlFlags
{
    private uint bits;
    public uint Size;
    public Record Extension;

    public uint GetBits0To3()
    {
        return bits & 0xFu;
    }

    /// <summary>
    /// Each setter ANDs with the 64-bit complement of its field mask to clear the field, then ORs
    /// in the value shifted and masked to the field, so excess high bits are dropped: with bits
    /// 0x35, SetBits0To3(0x1A) gives 0x3A.
    /// </summary>
    public void SetBits0To3(uint value)
    {
        bits = (uint)(bits & 18446744073709551600uL | (ulong)(long)value & 0xFuL);
    }

    /// <summary>
    /// Getters mask the field and shift it down, so a word of 0x75 gives 7 here.
    /// </summary>
    public uint GetBits4To6()
    {
        return (bits & 0x70u) >> 4;
    }

    public void SetBits4To6(uint value)
    {
        bits = (uint)(bits & 18446744073709551503uL | (ulong)((long)((value << 4) & 0x70)));
    }

    public uint GetBit7()
    {
        return (bits & 0x80u) >> 7;
    }

    public void SetBit7(uint value)
    {
        bits = (uint)(bits & 18446744073709551487uL | (ulong)((long)((value << 7) & 0x80)));
    }

    public uint GetBit8()
    {
        return (bits & 0x100u) >> 8;
    }

    public void SetBit8(uint value)
    {
        bits = (uint)(bits & 18446744073709551359uL | (ulong)((long)((value << 8) & 0x100)));
    }

    public uint GetBit9()
    {
        return (bits & 0x200u) >> 9;
    }

    public void SetBit9(uint value)
    {
        bits = (uint)(bits & 18446744073709551103uL | (ulong)((long)((value << 9) & 0x200)));
    }

    public uint GetBits10To11()
    {
        return (bits & 0xC00u) >> 10;
    }

    public void SetBits10To11(uint value)
    {
        bits = (uint)(bits & 18446744073709548543uL | (ulong)((long)((value << 10) & 0xC00)));
    }

    public uint GetBit12()
    {
        return (bits & 0x1000u) >> 12;
    }

    public void SetBit12(uint value)
    {
        bits = (uint)(bits & 18446744073709547519uL | (ulong)((long)((value << 12) & 0x1000)));
    }

    public uint GetBit13()
    {
        return (bits & 0x2000u) >> 13;
    }

    public void SetBit13(uint value)
    {
        bits = (uint)(bits & 18446744073709543423uL | (ulong)((long)((value << 13) & 0x2000)));
    }

    public uint GetBits14To31()
    {
        return (bits & 0xFFFFC000u) >> 14;
    }

    public void SetBits14To31(uint value)
    {
        // Bits 0–13 survive through 0x3FFF, and the shift by 14 discards the top 14 bits of value.
        bits = (uint)(bits & 0x3FFFu | ((ulong)((long)((value << 14) & 0xFFFFC000))));
    }

    /// <summary>
    /// Mutates this instance and returns a copy, so callers can assign
    /// default(ControlFlags).Read(reader); eight bytes are read before the Extension record.
    /// </summary>
    public ControlFlags Read(BinaryReader reader)
    {
        bits = reader.ReadUInt32();
        Size = reader.ReadUInt32();
        Record record = default(Record);
        Extension = record.ReadFrom(reader);
        return this;
    }
}

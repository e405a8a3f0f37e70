/*
 * Wraps a 32-bit word of bit fields, with single bits 0, 1, 2, 6 and 11–15, a field in bits 3–5,
 * one in bits 7–10 and one in bits 16–31, plus two 16-bit words; Read takes eight bytes in that
 * order and fills all three.
 */
using System.IO;

internal struct PackedFlags37
{
    private uint bits;
    public ushort FirstWord;
    public ushort SecondWord;

    public uint GetBit0()
    {
        return bits & 1u;
    }

    public void SetBit0(uint value)
    {
        // Setters clear the field with the 64-bit complement of its mask, then OR in the shifted
        // value trimmed to the field width; the shift by zero here leaves value as is before
        // masking with 1.
        bits = (uint)(bits & 18446744073709551614uL | (ulong)((long)((value << 0) & 1)));
    }

    public uint GetBit1()
    {
        return (bits & 2u) >> 1;
    }

    public void SetBit1(uint value)
    {
        bits = (uint)(bits & 18446744073709551613uL | (ulong)((long)((value << 1) & 2)));
    }

    public uint GetBit2()
    {
        return (bits & 4u) >> 2;
    }

    public void SetBit2(uint value)
    {
        bits = (uint)(bits & 18446744073709551611uL | (ulong)((long)((value << 2) & 4)));
    }

    public uint GetBits3To5()
    {
        return (bits & 56u) >> 3;
    }

    public void SetBits3To5(uint value)
    {
        // The decimal 56 is 0x38, covering bits 3–5; SetBits3To5(9) shifts to 72, and 72 & 56 is
        // 8, so the field holds 1, not 9.
        bits = (uint)(bits & 18446744073709551559uL | (ulong)((long)((value << 3) & 56)));
    }

    public uint GetBit6()
    {
        return (bits & 64u) >> 6;
    }

    public void SetBit6(uint value)
    {
        bits = (uint)(bits & 18446744073709551551uL | (ulong)((long)((value << 6) & 64)));
    }

    public uint GetBits7To10()
    {
        // 1920 is 0x780, bits 7–10; with bits 0x500 this returns 10.
        return (bits & 1920u) >> 7;
    }

    public void SetBits7To10(uint value)
    {
        bits = (uint)(bits & 18446744073709549695uL | (ulong)((long)((value << 7) & 1920)));
    }

    public uint GetBit11()
    {
        return (bits & 2048u) >> 11;
    }

    public void SetBit11(uint value)
    {
        bits = (uint)(bits & 18446744073709549567uL | (ulong)((long)((value << 11) & 2048)));
    }

    public uint GetBit12()
    {
        return (bits & 4096u) >> 12;
    }

    public void SetBit12(uint value)
    {
        bits = (uint)(bits & 18446744073709547519uL | (ulong)((long)((value << 12) & 4096)));
    }

    public uint GetBit13()
    {
        return (bits & 8192u) >> 13;
    }

    public void SetBit13(uint value)
    {
        bits = (uint)(bits & 18446744073709543423uL | (ulong)((long)((value << 13) & 8192)));
    }

    public uint GetBit14()
    {
        return (bits & 16384u) >> 14;
    }

    public void SetBit14(uint value)
    {
        bits = (uint)(bits & 18446744073709535231uL | (ulong)((long)((value << 14) & 16384)));
    }

    public uint GetBit15()
    {
        return (bits & 32768u) >> 15;
    }

    public void SetBit15(uint value)
    {
        bits = (uint)(bits & 18446744073709518847uL | (ulong)((long)((value << 15) & 32768)));
    }

    public uint GetBits16To31()
    {
        return (bits & 0xFFFF0000u) >> 16;
    }

    public void SetBits16To31(uint value)
    {
        // The low 16 bits survive through 0xFFFF, and the shift by 16 drops the top half of value.
        bits = (uint)(bits & 0xFFFFuL | ((ulong)((long)((value << 16) & 0xFFFF0000))));
    }

    /// <summary>
    /// Fills this instance and returns a copy, for use as default(PackedFlags37).Read(reader).
    /// </summary>
    public PackedFlags37 Read(BinaryReader reader)
    {
        bits = reader.ReadUInt32();
        FirstWord = reader.ReadUInt16();
        SecondWord = reader.ReadUInt16();
        return this;
    }
}

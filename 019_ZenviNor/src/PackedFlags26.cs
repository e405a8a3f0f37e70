/*
 * Wraps one 32-bit word laid out as single-bit flags in bits 0 to 13, a 16-bit field in bits 14 to
 * 29, and flags in bits 30 and 31. Each setter clears its own bits and ORs in the shifted value,
 * so the other bits are left untouched. ReadFrom loads the whole word at once from a BinaryReader.
 */
using System.IO;

internal struct PackedFlags26
{
    private uint bits;

    public uint GetFlag0() { return bits & 1; }

    /// <summary>
    /// The literal is the 64-bit complement of bit 0; the AND widens to ulong and the cast
    /// truncates it back, so only bit 0 is cleared. Only the low bit of value is kept: SetFlag0(3)
    /// stores 1, and SetFlag1(2) stores 0.
    /// </summary>
    public void SetFlag0(uint value) { bits = (uint)((bits & 18446744073709551614u) | (value & 1)); }

    public uint GetFlag1() { return (bits & 2) >> 1; }

    public void SetFlag1(uint value) { bits = (uint)((bits & 18446744073709551613u) | ((value << 1) & 2)); }

    public uint GetFlag2() { return (bits & 4) >> 2; }

    public void SetFlag2(uint value) { bits = (uint)((bits & 18446744073709551611u) | ((value << 2) & 4)); }

    public uint GetFlag3() { return (bits & 8) >> 3; }

    public void SetFlag3(uint value) { bits = (uint)((bits & 18446744073709551607u) | ((value << 3) & 8)); }

    public uint GetFlag4() { return (bits & 16) >> 4; }

    public void SetFlag4(uint value) { bits = (uint)((bits & 18446744073709551599u) | ((value << 4) & 16)); }

    public uint GetFlag5() { return (bits & 32) >> 5; }

    public void SetFlag5(uint value) { bits = (uint)((bits & 18446744073709551583u) | ((value << 5) & 32)); }

    public uint GetFlag6() { return (bits & 64) >> 6; }

    public void SetFlag6(uint value) { bits = (uint)((bits & 18446744073709551551u) | ((value << 6) & 64)); }

    public uint GetFlag7() { return (bits & 128) >> 7; }

    public void SetFlag7(uint value) { bits = (uint)((bits & 18446744073709551487u) | ((value << 7) & 128)); }

    public uint GetFlag8() { return (bits & 256) >> 8; }

    public void SetFlag8(uint value) { bits = (uint)((bits & 18446744073709551359u) | ((value << 8) & 256)); }

    public uint GetFlag9() { return (bits & 512) >> 9; }

    public void SetFlag9(uint value) { bits = (uint)((bits & 18446744073709551103u) | ((value << 9) & 512)); }
    public uint GetFlag10() { return (bits & 1024) >> 10; }
    public void SetFlag10(uint value) { bits = (uint)((bits & 18446744073709550591u) | ((value << 10) & 1024)); }

    public uint GetFlag11() { return (bits & 2048) >> 11; }

    public void SetFlag11(uint value) { bits = (uint)((bits & 18446744073709549567u) | ((value << 11) & 2048)); }

    public uint GetFlag12() { return (bits & 4096) >> 12; }

    public void SetFlag12(uint value) { bits = (uint)((bits & 18446744073709547519u) | ((value << 12) & 4096)); }

    public uint GetFlag13() { return (bits & 8192) >> 13; }

    public void SetFlag13(uint value) { bits = (uint)((bits & 18446744073709543423u) | ((value << 13) & 8192)); }

    /// <summary>
    /// This field is 16 bits wide (mask 0x3FFFC000), so values above 65535 lose their high bits:
    /// SetField14To29(0x1FFFF) stores 0xFFFF.
    /// </summary>
    public uint GetField14To29() { return (bits & 1073725440) >> 14; }

    public void SetField14To29(uint value) { bits = (uint)((bits & 18446744072635826175u) | ((value << 14) & 1073725440)); }

    public uint GetFlag30() { return (bits & 1073741824) >> 30; }

    public void SetFlag30(uint value) { bits = (uint)((bits & 18446744072635809791u) | ((value << 30) & 1073741824)); }

    /// <summary>
    /// The mask keeps bit 31 as a ulong; casting before the shift gives 0 or 1. The setter keeps
    /// bits 0 to 30 through 2147483647.
    /// </summary>
    public uint GetFlag31() { return (uint)(bits & 18446744071562067968u) >> 31; }

    public void SetFlag31(uint value) { bits = (uint)((bits & 2147483647u) | ((value << 31) & 18446744071562067968u)); }

    /// <summary>
    /// Overwrites every bit with one little-endian uint. It returns a copy of the struct, so new
    /// PackedFlags26().ReadFrom(r) can be assigned directly.
    /// </summary>
    public PackedFlags26 ReadFrom(BinaryReader reader)
    {
        bits = reader.ReadUInt32();
        return this;
    }
}

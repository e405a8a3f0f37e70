/*
 * Reads a fixed-layout header from a BinaryReader. The header is a packed 32-bit word followed by
 * a Revision uint and three Record values, each read by its own ReadFrom. The word holds flags in
 * bits 0 to 4, 17 and 18, and three 4-bit fields in bits 5 to 8, 9 to 12 and 13 to 16. It also
 * holds a 13-bit field in bits 19 to 31. Setters mask their value to the field width and leave
 * other bits alone.
 */
using System.IO;

internal struct PackedHeader13
{
    private uint bits;
    public uint Revision;
    public Record PrimaryValue;
    public Record SecondaryValue;
    public Record TertiaryValue;

    public uint GetFlag0()
    {
        return bits & 1;
    }

    public void SetFlag0(uint value) { bits = (uint)((bits & 18446744073709551614u) | (value & 1)); }

    public uint GetFlag1()
    {
        return (bits & 2) >> 1;
    }

    public void SetFlag1(uint value) { bits = (uint)((bits & 18446744073709551613u) | ((value << 1) & 2)); }

    public uint GetFlag2()
    {
        return (bits & 4) >> 2;
    }

    public void SetFlag2(uint value) { bits = (uint)((bits & 18446744073709551611u) | ((value << 2) & 4)); }

    public uint GetFlag3()
    {
        return (bits & 8) >> 3;
    }

    public void SetFlag3(uint value) { bits = (uint)((bits & 18446744073709551607u) | ((value << 3) & 8)); }

    public uint GetFlag4()
    {
        return (bits & 16) >> 4;
    }

    public void SetFlag4(uint value) { bits = (uint)((bits & 18446744073709551599u) | ((value << 4) & 16)); }

    /// <summary>
    /// 4-bit field with mask 0x1E0. Values above 15 are truncated: SetField5To8(0x1F) stores 15,
    /// and a stored 9 reads back as 9.
    /// </summary>
    public uint GetField5To8()
    {
        return (bits & 480) >> 5;
    }

    public void SetField5To8(uint value) { bits = (uint)((bits & 18446744073709551135u) | ((value << 5) & 480)); }
    public uint GetField9To12() { return (bits & 7680) >> 9; }

    public void SetField9To12(uint value) { bits = (uint)((bits & 18446744073709543935u) | ((value << 9) & 7680)); }

    public uint GetField13To16()
    {
        return (bits & 122880) >> 13;
    }

    public void SetField13To16(uint value) { bits = (uint)((bits & 18446744073709428735u) | ((value << 13) & 122880)); }

    public uint GetFlag17()
    {
        return (bits & 131072) >> 17;
    }

    public void SetFlag17(uint value) { bits = (uint)((bits & 18446744073709420543u) | ((value << 17) & 131072)); }

    public uint GetFlag18()
    {
        return (bits & 262144) >> 18;
    }

    public void SetFlag18(uint value) { bits = (uint)((bits & 18446744073709289471u) | ((value << 18) & 262144)); }

    /// <summary>
    /// The mask keeps bits 19 to 31 as a ulong, so the shift yields a value from 0 to 8191. The
    /// setter keeps bits 0 to 18 through 524287.
    /// </summary>
    public uint GetField19To31()
    {
        return (uint)((bits & 18446744073709027328u) >> 19);
    }

    public void SetField19To31(uint value) { bits = (uint)((bits & 524287u) | ((value << 19) & 18446744073709027328u)); }

    /// <summary>
    /// Fields are read in declaration order, with the packed word first and TertiaryValue last;
    /// reordering these calls would shift every later field.
    /// </summary>
    public PackedHeader13 ReadFrom(BinaryReader reader)
    {
        bits = reader.ReadUInt32();
        Revision = reader.ReadUInt32();
        PrimaryValue = new Record().ReadFrom(reader);
        SecondaryValue = new Record().ReadFrom(reader);
        TertiaryValue = new Record().ReadFrom(reader);
        return this;
    }
}

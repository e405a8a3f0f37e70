/*
 * Packs nine unsigned fields into one 32-bit word read by BinaryReader.ReadUInt32. Each setter
 * clears its field and masks the new value to the field's width, so oversized values are truncated
 * instead of spilling into neighbouring fields.
 */
using System.IO;

internal struct PackedFlags2
{
    /// <summary>
    /// Layout from bit 0: level takes 6 bits, priority 3 and alignment 2. Weight, shade, opacity
    /// and rank take 1 bit each, and extent takes the 17 bits from 15 to 31.
    /// </summary>
    private uint bits;

    public uint GetLevel() => bits & 0x3FU;

    public void SetLevel(uint value) => bits = (uint)((bits & 0xFFFFFFFFFFFFFFC0UL) | (value & 0x3FU));

    public uint GetPriority() => (bits & (0x7U << 6)) >> 6;

    /// <summary>
    /// For example, SetPriority(5) shifts 5 to 0x140 and keeps only bits 6 to 8, while SetLevel(70)
    /// stores 70 &amp; 0x3F = 6.
    /// </summary>
    public void SetPriority(uint value) => bits = (uint)((bits & 0xFFFFFFFFFFFFFE3FUL) | ((value << 6) & (0x7U << 6)));

    public uint GetAlignment() => (bits & (0x3U << 9)) >> 9;

    public void SetAlignment(uint value) => bits = (uint)((bits & 0xFFFFFFFFFFFFF9FFUL) | ((value << 9) & (0x3U << 9)));

    public uint GetWeight() => (bits & (0x1U << 11)) >> 11;

    public void SetWeight(uint value) => bits = (uint)((bits & 0xFFFFFFFFFFFFF7FFUL) | ((value << 11) & (0x1U << 11)));

    public uint GetShade() => (bits & (0x1U << 12)) >> 12;

    public void SetShade(uint value) => bits = (uint)((bits & 0xFFFFFFFFFFFFEFFFUL) | ((value << 12) & (0x1U << 12)));

    public uint GetOpacity() => (bits & (0x1U << 13)) >> 13;

    public void SetOpacity(uint value) => bits = (uint)((bits & 0xFFFFFFFFFFFFDFFFUL) | ((value << 13) & (0x1U << 13)));

    public uint GetRank() => (bits & (0x1U << 14)) >> 14;

    public void SetRank(uint value) => bits = (uint)((bits & 0xFFFFFFFFFFFFBFFFUL) | ((value << 14) & (0x1U << 14)));

    public uint GetExtent() => (uint)(bits & (0x1FFFFUL << 15)) >> 15;

    public void SetExtent(uint value) => bits = (uint)((bits & 0x7FFFU) | ((value << 15) & (0x1FFFFUL << 15)));

    /// <summary>
    /// Because this is a struct, the returned value is a copy made after the read.
    /// </summary>
    public PackedFlags2 ReadFrom(System.IO.BinaryReader reader)
    {
        bits = reader.ReadUInt32();
        return this;
    }
}

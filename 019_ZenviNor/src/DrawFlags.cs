/*
 * Packs several bit fields into one 32-bit word and can load that word whole from a binary stream.
 * Each getter masks its field and shifts it down to bit 0. Each setter clears the field's mask,
 * then ORs in the value shifted up and masked, so value bits beyond the field's width are dropped
 * instead of spilling into neighbouring fields.
 */
using System.IO;

/// <summary>
/// Packed 32-bit flag word: bits 0-5, 6-8, 9, 10-11, single flags 12-18 and the bits from 19 up.
/// </summary>
internal struct DrawFlags
{
    /// <summary>
    /// Backing word; a default instance has every field at zero.
    /// </summary>
    private uint bits;

    public uint GetLowBits()
    {
        return bits & 0x3Fu;
    }

    public void SetLowBits(uint value)
    {
        bits = (bits & ~0x3Fu) | (value & 0x3Fu);
    }

    public uint GetMidBits()
    {
        return (bits & 0x1C0u) >> 6;
    }

    public void SetMidBits(uint value)
    {
        // Only three bits fit: SetMidBits(9) stores 9 << 6 = 0x240, masked to 0x040, so GetMidBits
        // then returns 1.
        bits = (bits & ~0x1C0u) | ((value << 6) & 0x1C0u);
    }

    public uint GetFlag9()
    {
        return (bits & 0x200u) >> 9;
    }

    public void SetFlag9(uint value)
    {
        bits = (bits & ~0x200u) | ((value << 9) & 0x200u);
    }

    public uint GetBits10To11()
    {
        return (bits & 0xC00u) >> 10;
    }

    public void SetBits10To11(uint value)
    {
        bits = (bits & ~0xC00u) | ((value << 10) & 0xC00u);
    }

    public uint GetFlag12()
    {
        return (bits & 0x1000u) >> 12;
    }

    public void SetFlag12(uint value)
    {
        bits = (bits & ~0x1000u) | ((value << 12) & 0x1000u);
    }

    public uint GetFlag13()
    {
        return (bits & 0x2000u) >> 13;
    }

    public void SetFlag13(uint value)
    {
        bits = (bits & ~0x2000u) | ((value << 13) & 0x2000u);
    }

    public uint GetFlag14()
    {
        return (bits & 0x4000u) >> 14;
    }

    public void SetFlag14(uint value)
    {
        bits = (bits & ~0x4000u) | ((value << 14) & 0x4000u);
    }

    public uint GetFlag15()
    {
        return (bits & 0x8000u) >> 15;
    }

    public void SetFlag15(uint value)
    {
        bits = (bits & ~0x8000u) | ((value << 15) & 0x8000u);
    }

    public uint GetFlag16()
    {
        return (bits & 0x10000u) >> 16;
    }

    public void SetFlag16(uint value)
    {
        bits = (bits & ~0x10000u) | ((value << 16) & 0x10000u);
    }

    public uint GetFlag17()
    {
        return (bits & 0x20000u) >> 17;
    }

    public void SetFlag17(uint value)
    {
        bits = (bits & ~0x20000u) | ((value << 17) & 0x20000u);
    }

    public uint GetFlag18()
    {
        return (bits & 0x40000u) >> 18;
    }

    public void SetFlag18(uint value)
    {
        bits = (bits & ~0x40000u) | ((value << 18) & 0x40000u);
    }

    public uint GetHighBits()
    {
        return (bits & 0xFFF80000u) >> 19;
    }

    public void SetHighBits(uint value)
    {
        // 0x7FFFF keeps bits 0-18 and the upper field holds 13 bits, so GetHighBits returns at
        // most 0x1FFF.
        bits = (bits & 0x7FFFFu) | ((value << 19) & 0xFFF80000u);
    }

    public DrawFlags Read(BinaryReader reader)
    {
        // Consumes four bytes and overwrites every field at once.
        bits = reader.ReadUInt32();
        // Returns a copy of the struct, so callers use the returned value rather than the instance
        // they called on.
        return this;
    }
}

/*
 * Holds one 32-bit value read from a stream. It is exposed as five single-bit flags in bits 0 to 4
 * and a 27-bit field in bits 5 to 31.
 */
using System.IO;

/// <summary>
/// Element attribute bits packed into one 32-bit value.
/// </summary>
struct PackedFlags10
{
    uint flags;
    public uint GetFlag0() { return flags & 0x01; }

    public void SetFlag0(uint value) { flags = (flags & ~1u) | (value & 0x01); }

    public uint GetFlag1() { return (flags & 0x02) >> 1; }

    public void SetFlag1(uint value) { flags = (flags & ~2u) | ((value << 1) & 0x02); }

    public uint GetFlag2() { return (flags & 0x04) >> 2; }

    public void SetFlag2(uint value) { flags = (flags & ~4u) | ((value << 2) & 0x04); }

    public uint GetFlag3() { return (flags & 0x08) >> 3; }

    /// <summary>
    /// Setters keep only the lowest bit of the value. SetFlag3(5) stores (5 &lt;&lt; 3) &amp; 0x08
    /// = 8, so bit 3 becomes 1 and the other bits stay unchanged.
    /// </summary>
    public void SetFlag3(uint value) { flags = (flags & ~8u) | ((value << 3) & 0x08); }

    public uint GetFlag4() { return (flags & 0x10) >> 4; }

    public void SetFlag4(uint value) { flags = (flags & ~16u) | ((value << 4) & 0x10); }

    public uint GetHighBits() { return (flags & 0xFFFFFFE0) >> 5; }

    public void SetHighBits(uint value) { flags = (flags & 0x1F) | ((value << 5) & 0xFFFFFFE0); }

    /// <summary>
    /// Load header from binary reader.
    /// </summary>
    public PackedFlags10 Read(BinaryReader reader)
    {
        flags = reader.ReadUInt32();
        return this;
    }
}

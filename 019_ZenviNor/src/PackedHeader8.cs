/*
 * Reads two consecutive 32-bit values. The first is split into bit 0, 4-bit fields in bits 1-4 and
 * 5-8, bit 9, a 4-bit field in bits 10-13 and an 18-bit field in bits 14-31. The second is kept
 * whole in extension.
 */
using System.IO;

/// <summary>
/// Primitive element attribute bits packed into a 32-bit value, followed by a second 32-bit value.
/// </summary>
internal struct PackedHeader8
{
    private uint bits;
    public uint extension;
    
    public uint GetBit0() { return this.bits & 0x01; }

    public void SetBit0(uint value) { this.bits = (this.bits & ~1u) | (value & 0x01); }

    public uint GetSmallField() { return (this.bits & 0x1E) >> 1; }

    /// <summary>
    /// Setters drop bits that do not fit: SetSmallField(31) stores (31 &lt;&lt; 1) &amp; 0x1E, so
    /// GetSmallField then returns 15.
    /// </summary>
    public void SetSmallField(uint value) { this.bits = (this.bits & ~30u) | ((value << 1) & 0x1E); }

    public uint GetMidField() { return (this.bits & 0x01E0) >> 5; }

    public void SetMidField(uint value) { this.bits = (this.bits & ~480u) | ((value << 5) & 0x01E0); }

    public uint GetBit9() { return (this.bits & 0x200) >> 9; }

    public void SetBit9(uint value) { this.bits = (this.bits & ~512u) | ((value << 9) & 0x200); }

    public uint GetField10() { return (this.bits & 0x3C00) >> 10; }

    public void SetField10(uint value) { this.bits = (this.bits & ~15360u) | ((value << 10) & 0x3C00); }

    public uint GetHighField() { return (this.bits & 0xFFFFC000) >> 14; }

    public void SetHighField(uint value) { this.bits = (this.bits & 0x3FFF) | ((value << 14) & 0xFFFFC000); }

    public PackedHeader8 Read(BinaryReader reader)
    {
        this.bits = reader.ReadUInt32();
        this.extension = reader.ReadUInt32();
        return this;
    }
}

/*
 * Reads a header from a BinaryReader in a fixed order: a 32-bit word holding a 4-bit field in its
 * low bits and a 28-bit field above it, then a 32-bit length, then a Record.
 */
using System.IO;

internal struct PackedHeader18
{
    private uint packedBits;

    public uint Length;

    public Record Header;

    public uint GetLowBits()
    {
        const uint mask = 0x0000000f;
        return (uint)((this.packedBits & mask));
    }

    public void SetLowBits(uint value)
    {
        this.packedBits &= 0xFFFFFFF0;
        this.packedBits |= 0x0000000f & value;
    }

    public uint GetHighBits()
    {
        // For packed bits 0x00000123 this gives 0x12, while GetLowBits gives 3.
        return (uint)((this.packedBits & 0xFFFFFFF0) >> 4);
    }

    public void SetHighBits(uint value)
    {
        this.packedBits &= 0x000000F;
        // The top four bits of value are lost in the shift.
        this.packedBits |= (0xFFFFFFF0 & (value << 4));
    }

    public PackedHeader18 Read(BinaryReader rs)
    {
        this.packedBits = rs.ReadUInt32();
        this.Length = rs.ReadUInt32();
        this.Header = default(Record).ReadFrom(rs);
        return this;
    }

}

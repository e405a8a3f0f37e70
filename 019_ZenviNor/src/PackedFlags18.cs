/*
 * Packs four fields into one 32-bit value: mode in bits 0-1, flag in bit 2, level in bits 3-4 and
 * index in bits 5-31. Each setter masks its input, so excess bits are dropped. For example,
 * SetLevel(5) stores 5 << 3 & 24 = 8, and GetLevel then returns 1.
 */
using System.IO;

/// <summary>
/// Bit-packed mode, flag, level and index values.
/// </summary>
internal struct PackedFlags18
{
    private uint bits;

    public uint GetMode()
    {
        return this.bits & 3u;
    }

    public void SetMode(uint value)
    {
        this.bits = (this.bits & 0xFFFFFFFCu) | (value & 3u);
    }

    public uint GetFlag()
    {
        return (this.bits & 4u) >> 2;
    }

    public void SetFlag(uint value)
    {
        this.bits = (this.bits & 0xFFFFFFFBu) | ((value << 2) & 4u);
    }

    public uint GetLevel()
    {
        return (this.bits & 24u) >> 3;
    }

    public void SetLevel(uint value)
    {
        this.bits = (this.bits & 0xFFFFFFE7u) | ((value << 3) & 24u);
    }

    public uint GetIndex()
    {
        return (this.bits & 0xFFFFFFE0u) >> 5;
    }

    public void SetIndex(uint value)
    {
        this.bits = (this.bits & 31u) | ((value << 5) & 0xFFFFFFE0u);
    }

    public PackedFlags18 Read(BinaryReader reader)
    {
        // A single little-endian uint replaces every field at once. The method returns a copy of
        // the struct.
        this.bits = reader.ReadUInt32();
        return this;
    }
}

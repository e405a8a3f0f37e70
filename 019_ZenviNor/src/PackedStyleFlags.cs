/// <summary>
/// Packs style flags into one 32-bit word: bit 0 holds visible, bit 1 locked, bits 2 to 5 line cap,
/// bits 6 to 9 line join, bit 10 dashed, bit 11 clipped and bits 12 to 31 the layer index. Each
/// setter shifts and masks its input so extra bits are dropped, for example SetLineCap(17) stores
/// 1.
/// </summary>
internal struct PackedStyleFlags
{
    private uint bits;

    public uint GetVisibleBit()
    {
        return bits & 1u;
    }

    public void SetVisibleBit(uint value)
    {
        bits = (bits & ~1u) | (value & 1u);
    }

    public uint GetLockedBit()
    {
        return (bits & 2u) >> 1;
    }

    public void SetLockedBit(uint value)
    {
        bits = (bits & ~2u) | (value << 1 & 2u);
    }

    public uint GetLineCap()
    {
        return (bits & 0x3Cu) >> 2;
    }

    public void SetLineCap(uint value)
    {
        bits = (bits & ~0x3Cu) | (value << 2 & 0x3Cu);
    }

    public uint GetLineJoin()
    {
        return (bits & 0x3C0u) >> 6;
    }

    public void SetLineJoin(uint value)
    {
        bits = (bits & ~0x3C0u) | (value << 6 & 0x3C0u);
    }

    public uint GetDashed()
    {
        return (bits & 0x400u) >> 10;
    }

    public void SetDashed(uint value)
    {
        bits = (bits & ~0x400u) | (value << 10 & 0x400u);
    }

    public uint GetClipped()
    {
        return (bits & 0x800u) >> 11;
    }

    public void SetClipped(uint value)
    {
        bits = (bits & ~0x800u) | (value << 11 & 0x800u);
    }

    public uint GetLayerIndex()
    {
        return (bits & 0xFFFFF000u) >> 12;
    }

    public void SetLayerIndex(uint value)
    {
        // Only the low 20 bits of the layer index survive, because the shift pushes higher bits
        // out of the uint.
        bits = (bits & 0xFFFu) | (value << 12 & 0xFFFFF000u);
    }

    public PackedStyleFlags ReadFrom(System.IO.BinaryReader reader)
    {
        // Replaces every field at once from a single little-endian uint; since this is a struct,
        // the value returned is a copy.
        bits = reader.ReadUInt32();
        return this;
    }
}

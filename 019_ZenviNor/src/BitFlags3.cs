/// <summary>
/// Packs three fields into one 32-bit value: bit 0, bit 1 and bits 2–31. ReadFrom replaces all
/// three from four stream bytes.
/// </summary>
internal struct BitFlags3
{
    private uint bits;

    public uint GetLowBit()
    {
        return bits & 1u;
    }

    public void SetLowBit(uint value)
    {
        bits = (bits & 0xFFFFFFFEu) | (value & 1u);
    }

    public uint GetMiddleBit()
    {
        return (bits & 2u) >> 1;
    }

    public void SetMiddleBit(uint value)
    {
        bits = (bits & 0xFFFFFFFDu) | ((value << 1) & 2u);
    }

    public uint GetUpperBits()
    {
        return (bits & 0xFFFFFFFCu) >> 2;
    }

    public void SetUpperBits(uint value)
    {
        // Example: SetUpperBits(5) stores 20 (5 << 2) and keeps bits 0–1. The top two bits of
        // value are lost.
        bits = (bits & 3u) | ((value << 2) & 0xFFFFFFFCu);
    }

    public BitFlags3 ReadFrom(System.IO.BinaryReader reader)
    {
        bits = reader.ReadUInt32();
        return this;
    }
}

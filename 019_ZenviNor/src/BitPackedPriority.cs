/// <summary>
/// Packs two fields into one 32-bit word: a 6-bit priority in bits 0 to 5 and a 26-bit extent in
/// bits 6 to 31, with setters masking input so neither field spills into the other.
/// </summary>
internal struct BitPackedPriority
{
    private uint bits;

    public uint GetPriority()
    {
        return bits & 63u;
    }

    public void SetPriority(uint value)
    {
        bits = (bits & 0xFFFFFFC0u) | (value & 0x3Fu);
    }

    public uint GetExtent()
    {
        return (bits & 0xFFFFFFC0u) >> 6;
    }

    public void SetExtent(uint value)
    {
        bits = (bits & 0x3Fu) | (value << 6 & 0xFFFFFFC0u);
    }

    public BitPackedPriority ReadFrom(System.IO.BinaryReader reader)
    {
        bits = reader.ReadUInt32();
        return this;
    }
}

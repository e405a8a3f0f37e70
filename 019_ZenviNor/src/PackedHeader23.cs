/// <summary>
/// Reads a 32-bit packed word, a count, a double factor and two records, in that order. The packed
/// word is exposed as six bit fields: bits 0-2, 3-4, 5-6, 7-8, bit 9 and bits 10-31.
/// </summary>
internal struct PackedHeader23
{
    private uint bits;
    public uint Count;
    public double Factor;
    public Record First;
    public Record Second;

    public uint GetLowBits()
    {
        return bits & 7u;
    }

    public void SetLowBits(uint value)
    {
        // The 64-bit constant equals ~7 and clears bits 0-2 before the new value is ORed in.
        // Casting back to uint drops the upper half. The other setters follow the same pattern
        // with their own masks.
        bits = (uint)(bits & 18446744073709551608uL | value & 7u);
    }

    public uint GetStyleBits()
    {
        return (bits & 24u) >> 3;
    }

    public void SetStyleBits(uint value)
    {
        bits = (uint)(bits & 18446744073709551591uL | value << 3 & 24u);
    }

    public uint GetAlignBits()
    {
        return (bits & 96u) >> 5;
    }

    public void SetAlignBits(uint value)
    {
        bits = (uint)(bits & 18446744073709551519uL | value << 5 & 96u);
    }

    public uint GetWeightBits()
    {
        return (bits & 384u) >> 7;
    }

    public void SetWeightBits(uint value)
    {
        bits = (uint)(bits & 18446744073709551231uL | value << 7 & 384u);
    }

    public uint GetFlagBit()
    {
        return (bits & 512u) >> 9;
    }

    public void SetFlagBit(uint value)
    {
        bits = (uint)(bits & 18446744073709551103uL | value << 9 & 512u);
    }

    public uint GetHighBits()
    {
        return (uint)(bits & 18446744073709550592uL) >> 10;
    }

    public void SetHighBits(uint value)
    {
        // Keeps bits 0-9 (mask 1023) and places the value above them. Only the value's low 22 bits
        // survive, so 1 << 22 becomes 0.
        bits = (uint)(bits & 1023u | value << 10 & 18446744073709550592uL);
    }

    public PackedHeader23 Read(System.IO.BinaryReader reader)
    {
        bits = reader.ReadUInt32();
        Count = reader.ReadUInt32();
        Factor = reader.ReadDouble();
        Record record;
        record = default(Record);
        First = record.ReadFrom(reader);
        record = default(Record);
        Second = record.ReadFrom(reader);
        return this;
    }
}

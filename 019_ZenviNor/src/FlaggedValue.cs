/// <summary>
/// Packs a one-bit flag in bit 0 and a 31-bit payload in bits 1 to 31 of one uint, beside an Id and
/// a double. For example, bits equal to 7 read as flag 1 and payload 3.
/// </summary>
internal struct FlaggedValue
{
    private uint bits;

    public uint Id;

    public double Value;

    public uint GetFlag()
    {
        return bits & 1u;
    }

    public void SetFlag(uint flag)
    {
        bits = (uint)(bits & 18446744073709551614ul | flag & 1u);
    }

    public uint GetPayload()
    {
        return (uint)(bits & 18446744073709551614ul) >> 1;
    }

    public void SetPayload(uint payload)
    {
        bits = (uint)(bits & 1u | payload << 1 & 18446744073709551614ul);
    }

    /// <summary>
    /// Reads 16 bytes in field order and returns a copy of the filled struct.
    /// </summary>
    public FlaggedValue ReadFrom(System.IO.BinaryReader reader)
    {
        bits = reader.ReadUInt32();
        Id = reader.ReadUInt32();
        Value = reader.ReadDouble();
        return this;
    }
}

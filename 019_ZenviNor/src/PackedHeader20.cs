/// <summary>
/// Packs ready (bit 0), version (bits 1–13), length (bits 14–26) and kind (bits 27–31) into one
/// 32-bit word, stored beside a checksum and a double timestamp. Each setter clears its field and
/// masks the value: SetVersion(5) stores 10 and GetVersion returns 5, while excess high bits are
/// dropped.
/// </summary>
internal struct PackedHeader20
{
    private uint bits;
    public uint checksum;
    public double timestamp;

    public uint GetReady()
    {
        return bits & 1u;
    }

    public void SetReady(uint value)
    {
        bits = (uint)(bits & 18446744073709551614ul | value & 1u);
    }

    public uint GetVersion()
    {
        return (bits & 16382u) >> 1;
    }

    public void SetVersion(uint value)
    {
        bits = (uint)(bits & 18446744073709535233ul | value << 1 & 16382u);
    }

    public uint GetLength()
    {
        return (bits & 134201344u) >> 14;
    }

    public void SetLength(uint value)
    {
        bits = (uint)(bits & 18446744073575350271ul | value << 14 & 134201344u);
    }

    public uint GetKind()
    {
        return (uint)(bits & 18446744073575333888ul) >> 27;
    }

    public void SetKind(uint value)
    {
        bits = (uint)(bits & 134217727u | value << 27 & 18446744073575333888ul);
    }

    /// <summary>
    /// Reads 16 bytes in order (word, checksum, timestamp) and returns a copy of the updated
    /// struct.
    /// </summary>
    public PackedHeader20 Read(System.IO.BinaryReader reader)
    {
        bits = reader.ReadUInt32();
        checksum = reader.ReadUInt32();
        timestamp = reader.ReadDouble();
        return this;
    }
}

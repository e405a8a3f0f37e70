/// <summary>
/// Splits one 32-bit word into a low nibble (bits 0-3), a high nibble (bits 4-7) and the upper 24
/// bits. Each part is read and written through masks and shifts.
/// </summary>
internal struct PackedNibbles
{
    private uint bits;

    public uint GetLowNibble()
    {
        return this.bits & 15u;
    }

    public void SetLowNibble(uint value)
    {
        this.bits = (uint)(this.bits & (18446744073709551600u) | value & 15u);
    }

    public uint GetHighNibble()
    {
        return (this.bits & 240u) >> 4;
    }

    public void SetHighNibble(uint value)
    {
        this.bits = (uint)(this.bits & (18446744073709551375u) | (value << 4) & 240u);
    }

    public uint GetUpperBits()
    {
        return (uint)((this.bits & 18446744073709551360u) >> 8);
    }

    public void SetUpperBits(uint value)
    {
        // Keeps the low byte and stores value's low 24 bits above it; the cast drops the upper
        // half of the 64-bit mask.
        this.bits = (uint)(this.bits & 255u | (value << 8) & 18446744073709551360u);
    }

    public PackedNibbles ReadFrom(System.IO.BinaryReader reader)
    {
        this.bits = reader.ReadUInt32();
        return this;
    }
}

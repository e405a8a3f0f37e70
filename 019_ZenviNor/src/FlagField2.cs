/// <summary>
/// Packs four one-bit flags (bits 0 to 3) and a 12-bit value (bits 4 to 15) into one 16-bit word
/// read from a stream. Each setter clears its field with a complement mask and ORs in the masked
/// new value, so other bits stay untouched.
/// </summary>
internal struct FlagField2
{
    private ushort bits;

    public ushort GetBit0()
    {
        return (ushort)(bits & 1);
    }

    public void SetBit0(ushort value)
    {
        bits = (ushort)(bits & -2 | value & 1);
    }

    public ushort GetBit1()
    {
        return (ushort)((ushort)(bits & 2) >> 1);
    }

    public void SetBit1(ushort value)
    {
        bits = (ushort)(bits & -3 | value << 1 & 2);
    }

    public ushort GetBit2()
    {
        return (ushort)((ushort)(bits & 4) >> 2);
    }

    public void SetBit2(ushort value)
    {
        bits = (ushort)(bits & -5 | value << 2 & 4);
    }

    public ushort GetBit3()
    {
        return (ushort)((ushort)(bits & 8) >> 3);
    }

    public void SetBit3(ushort value)
    {
        bits = (ushort)(bits & -9 | value << 3 & 8);
    }

    public ushort GetValueBits()
    {
        return (ushort)((ushort)(bits & 65520) >> 4);
    }

    public void SetValueBits(ushort value)
    {
        // Values wider than 12 bits are cut. For example, 0x1234 shifts to 0x12340, and the 0xFFF0
        // mask keeps 0x2340.
        bits = (ushort)(bits & -65521 | value << 4 & 65520);
    }

    public FlagField2 Read(System.IO.BinaryReader reader)
    {
        bits = reader.ReadUInt16();
        return this;
    }
}

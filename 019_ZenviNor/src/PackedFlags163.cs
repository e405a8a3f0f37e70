/// <summary>
/// Wraps one 16-bit value that holds a four-bit field in bits 0–3 and a one-bit field in each of
/// bits 4 through 15. Each getter shifts right and masks with 1, or with 15 for the nibble. Each
/// setter clears its own bits with an inverted mask and then ORs in the argument shifted and
/// masked. Only the argument's lowest bit, or lowest four bits for the nibble, is kept, and all
/// other bits are preserved. For example, SetBit5(3) on zero gives 0x0020, and SetNibble(0x1F)
/// stores 0xF. ReadFrom loads the value as a little-endian UInt16 and returns the struct by value.
/// </summary>
internal struct PackedFlags163
{
    private ushort _val;

    public ushort GetNibble()
    {
        return (ushort)(_val & 15);
    }
    public void SetNibble(ushort value)
    {
        _val = (ushort)((_val & 0xFFF0) | (value & 15));
    }
    public ushort GetBit4()
    {
        return (ushort)((_val >> 4) & 1);
    }
    public void SetBit4(ushort value)
    {
        _val = (ushort)((_val & 0xFFEF) | ((value  << 4) & 0x10));
    }
    public ushort GetBit5()
    {
        return (ushort)((_val >> 5) & 1);
    }
    public void SetBit5(ushort value)
    {
        _val = (ushort)((_val & 0xFFDF) | ((value  << 5) & 0x20));
    }
    public ushort GetBit6()
    {
        return (ushort)((_val >> 6) & 1);
    }
    public void SetBit6(ushort value)
    {
        _val = (ushort)((_val & 0xFFBF) | ((value << 6) & 0x40));
    }
    public ushort GetBit7()
    {
        return (ushort)((_val >> 7) & 1);
    }
    public void SetBit7(ushort value)
    {
        _val = (ushort)((_val & 0xFF7F) | ((value  << 7) & 0x80));
    }
    public ushort GetBit8()
    {
        return (ushort)((_val >> 8) & 1);
    }
    public void SetBit8(ushort value)
    {
        _val = (ushort)((_val & 0xFEFF) | ((value  << 8) & 0x100));
    }
    public ushort GetBit9()
    {
        return (ushort)((_val >> 9) & 1);
    }
    public void SetBit9(ushort value)
    {
        _val = (ushort)((_val & 0xFDFF) | ((value << 9) & 0x200));
    }
    public ushort GetBit10()
    {
        return (ushort)((_val >> 10) & 1);
    }
    public void SetBit10(ushort value)
    {
        _val = (ushort)((_val & 0xFBFF) | ((value  << 10) & 0x400));
    }
    public ushort GetBit11()
    {
        return (ushort)((_val >> 11) & 1);
    }
    public void SetBit11(ushort value)
    {
        _val = (ushort)((_val & 0xF7FF) | ((value  << 11) & 0x800));
    }

    public ushort GetBit12()
    {
        return (ushort)((_val >> 12) & 1);
    }
    public void SetBit12(ushort value)
    {
        _val = (ushort)((_val & 0xEFFF) | ((value  << 12) & 0x1000));
    }

    public ushort GetBit13()
    {
        return (ushort)((_val >> 13) & 1);
    }
    public void SetBit13(ushort value)
    {
        _val = (ushort)((_val & 0xDFFF) | ((value  << 13) & 0x2000));
    }

    public ushort GetBit14()
    {
        return (ushort)((_val >> 14) & 1);
    }
    public void SetBit14(ushort value)
    {
        _val = (ushort)((_val & 0xBFFF) | ((value  << 14) & 0x4000));
    }

    public ushort GetBit15()
    {
        return (ushort)((_val >> 15) & 1);
    }
    public void SetBit15(ushort value)
    {
        _val = (ushort)((_val & 0x7FFF) | ((value << 15) & 0x8000));
    }
    public PackedFlags163 ReadFrom(System.IO.BinaryReader reader)
    {
        _val = reader.ReadUInt16();
        return this;
    }
}

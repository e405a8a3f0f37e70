using System.IO;

/// <summary>
/// Header value split into a 3-bit low part and a high part.
/// </summary>
internal struct BitPackedHeader
{
    private uint _value;

    public uint GetLowBits()
    {
        // The low part is bits 0 to 2, with a range of 0 to 7.
        return _value & 7u;
    }

    public void SetLowBits(uint value)
    {
        // Bits of the input above 2 are dropped, so 9 is stored as 1.
        _value = (_value & ~7u) | (value & 7u);
    }

    public uint GetHighBits()
    {
        // The high part is bits 3 to 31; a stored value of 0x1B gives 3.
        return (_value & ~7u) >> 3;
    }

    public void SetHighBits(uint value)
    {
        // The top three bits of the input are lost in the shift, and the low bits are left as they
        // were.
        _value = (_value & 7u) | ((value << 3) & ~7u);
    }

    public BitPackedHeader Read(BinaryReader reader)
    {
        // Returns a copy of the struct, because the struct is a value type and this changes only
        // the receiver.
        _value = reader.ReadUInt32();
        return this;
    }
}

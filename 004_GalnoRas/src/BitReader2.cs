/// <summary>
/// Holds one 16-bit word, set by the constructor or LoadValue, and reads single bits or bit ranges
/// from it, numbering bit 0 as the most significant bit.
/// </summary>
internal sealed class BitReader2
{
    private ushort value;

    internal BitReader2(ushort value)
    {
        this.value = value;
    }

    public void LoadValue(BinaryDataReader reader)
    {
        value = reader.ReadUInt16();
    }

    public int ReadHighByte() => ReadBitRange(8, 15);

    public bool IsBitSet(int bit) => BitHelper.aenk(value, (ushort)(1 << (15 - bit)));

    public int ReadBitRange(int start, int end)
    {
        var word = value;
        // For 0x12AB with start 8 and end 15, the left shift and mask give 0xAB00 and the right
        // shift by 8 gives 0xAB.
        var result = ((word << start) & 0xFFFF) >> (15 - (end - start));
        return result;
    }

    public bool IsBit3Set() => IsBitSet(3);
    public bool IsBit4Set() => IsBitSet(4);
    public bool IsBit1Set() => IsBitSet(1);
    public int RawValue() => value;
}

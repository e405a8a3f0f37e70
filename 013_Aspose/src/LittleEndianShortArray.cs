/// <summary>
/// Reads and writes a ByteList as 16-bit values, two bytes each with the low byte first. Index 3,
/// for example, combines byte 6 with byte 7 shifted left by 8.
/// </summary>
internal sealed class LittleEndianShortArray : ByteList
{
    public LittleEndianShortArray(int length) : base(length)
    {
    }

    public override int this[int index]
    {
        get
        {
            int pos2 = index * 2;
            return base[pos2] | (base[pos2 + 1] << 8);
        }

        set
        {
            int pos2 = index * 2;
            base[pos2] = value;
            base[pos2 + 1] = value >> 8;
        }
    }
}

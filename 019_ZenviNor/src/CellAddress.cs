/// <summary>
/// Stores an index, a slot, a level and a 64-bit offset as a mutable value type, and formats them
/// into one string. The constructor sets every field through its setters. ToString splits the
/// offset into a top 16-bit part and a low 48-bit part and passes them as separate format
/// arguments.
/// </summary>
internal struct CellAddress
{
    private int index;

    private short slot;

    private short level;

    private long offset;

    public CellAddress(int index, short slot, short level, long offset)
    {
        // Assigning default first fully initializes the struct, which lets the constructor call
        // instance setters before each field has been set.
        this = default(CellAddress);
        SetIndex(index);
        SetSlot(slot);
        SetLevel(level);
        SetOffset(offset);
    }

    public int GetIndex()
    {
        return this.index;
    }

    public void SetIndex(int value)
    {
        index = value;
    }

    public short GetSlot()
    {
        return this.slot;
    }

    public void SetSlot(short value)
    {
        slot = value;
    }

    public short GetLevel()
    {
        return this.level;
    }

    public void SetLevel(short value)
    {
        level = value;
    }

    public long GetOffset()
    {
        return this.offset;
    }

    public void SetOffset(long value)
    {
        offset = value;
    }

    public override string ToString()
    {
        // The top 16 bits of the offset are formatted separately from its low 48 bits; the cast to
        // short keeps the low 16 bits of the shifted value, which are the offset's top 16 bits.
        short num = (short)(GetOffset() >> 48);
        // The mask keeps the low 48 bits, so an offset of 0x0001000000000005 gives a top part of 1
        // and a low part of 5.
        long num2 = GetOffset() & 0xFFFFFFFFFFFFL;
        string format = ResourceStrings2.GetString(-923691302);
        object[] args = new object[5]
        {
            GetIndex().ToString(ResourceStrings2.GetString(-923413125)),
            GetSlot().ToString(ResourceStrings2.GetString(-923321533)),
            GetLevel().ToString(ResourceStrings2.GetString(-923321533)),
            num.ToString(ResourceStrings2.GetString(-923321533)),
            num2.ToString(ResourceStrings2.GetString(-923691332))
        };
        // The five arguments are index, slot, level, top offset part and low offset part, each
        // formatted with its own format string.
        return string.Format(format, args);
    }
}

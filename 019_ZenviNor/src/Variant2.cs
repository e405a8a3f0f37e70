/// <summary>
/// A tagged integer. Kind 1 is a plain int, kind 2 an int with a precision stored in extra, and
/// kind 0 a long narrowed to int. Extra is 1 unless a precision is supplied. The protected
/// constructor lets derived types set any kind.
/// </summary>
internal class Variant2
{
    readonly byte kind;
    readonly short extra;
    int value;

    public Variant2(int value, short precision)
    {
        kind = 2;
        this.value = value;
        this.extra = precision;
    }

    public Variant2(int value)
    {
        kind = 1;
        this.value = value;
        this.extra = 1;
    }

    public Variant2(long value)
    {
        this.kind = 0;
        // In an unchecked context the cast keeps only the low 32 bits, so 0x1_0000_0005 becomes 5.
        this.value = (int)value;
        this.extra = 1;
    }

    protected Variant2(byte type, short precision, int value)
    {
        this.kind = type;
        this.extra = precision;
        this.value = value;
    }

    public byte GetKind()
    {
        return this.kind;
    }

    public short GetExtra()
    {
        return this.extra;
    }

    public virtual int GetValue()
    {
        return this.value;
    }

    public virtual void SetValue(int value)
    {
        this.value = value;
    }

    /// <summary>
    /// ReadValue and PeekValue both just call the virtual GetValue, so neither consumes anything
    /// and overrides change both.
    /// </summary>
    public int ReadValue()
    {
        return this.GetValue();
    }

    public int PeekValue()
    {
        return this.GetValue();
    }

    public bool IsSingleKind()
    {
        return this.kind == 1;
    }

    public bool IsPairKind()
    {
        return this.kind == 2;
    }

    public bool IsLongKind()
    {
        return this.kind == 0;
    }

    /// <summary>
    /// Index 0 is the lowest byte: for 0x12345678, index 1 gives 0x56. C# masks an int shift count
    /// to five bits, so index 4 shifts by 0 and returns the lowest byte again.
    /// </summary>
    public int GetByteAt(int index)
    {
        int value = this.GetValue();
        return ((value >> index * 8) & 0xff);
    }
}

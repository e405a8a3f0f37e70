/// <summary>
/// Wraps an int value together with a kind tag and a short size. The public constructors set kind 2
/// with an explicit size, kind 1 for an int, or kind 0 for a truncated long, the last two with size
/// 1. A protected constructor lets subclasses set all three fields. Every accessor reads through
/// the virtual GetValue, so an override changes them all.
/// </summary>
internal class OperandValue
{
    private readonly byte kind;
    private readonly short sizeInBytes;
    private int value;

    public OperandValue(int value, short sizeInBytes)
    {
        kind = 2;
        this.value = value;
        this.sizeInBytes = sizeInBytes;
    }

    public OperandValue(int value)
    {
        kind = 1;
        this.value = value;
        sizeInBytes = 1;
    }

    public OperandValue(long value)
    {
        kind = 0;
        // Only the low 32 bits are kept, so 0x100000005 becomes 5.
        this.value = (int) value;
        sizeInBytes = 1;
    }

    protected OperandValue(byte type, short sizeInBytes, int value)
    {
        kind = type;
        this.sizeInBytes = sizeInBytes;
        this.value = value;
    }

    public byte GetKind()
    {
        return kind;
    }

    public short GetExtraShort()
    {
        return sizeInBytes;
    }

    public virtual int GetValue()
    {
        return value;
    }

    public virtual void SetValue(int value)
    {
        this.value = value;
    }

    public int GetRawValue()
    {
        return GetValue();
    }

    public int GetStoredValue()
    {
        return GetValue();
    }

    public bool IsKindOne()
    {
        return kind == 1;
    }

    public bool IsKindTwo()
    {
        return kind == 2;
    }

    public bool IsKindZero()
    {
        return kind == 0;
    }

    public int GetByteAt(int index)
    {
        // For 0x12345678, index 1 gives 0x56. C# masks int shift counts to five bits, so index 4
        // shifts by 0 and returns the low byte.
        return (GetValue() >> (index * 8)) & 0xFF;
    }
}

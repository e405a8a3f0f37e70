/// <summary>
/// Wraps one int and reads its four bytes separately, lowest first, with the top byte cast to lov;
/// 0x04030201 gives 1, 2, 3 and 4.
/// </summary>
internal sealed class PackedValue
{
    private int value;

    internal PackedValue(int value)
    {
        this.value = value;
    }

    public int GetLowByte()
    {
        return value & 0xff;
    }

    public int GetSecondByte()
    {
        return (value >> 8) & 0xff;
    }

    public int GetThirdByte()
    {
        return (value >> 16) & 0xff;
    }

    internal lov GetHighByteKind()
    {
        return (lov)((value >> 24) & 0xff);
    }
}

/// <summary>
/// Holds one int and reads it as four bytes, low byte first, with the highest byte giving a
/// PayloadKind.
/// </summary>
internal sealed class PackedValue
{
    internal PackedValue(int value)
    {
        this.value = value;
    }

    public int GetFirstByte()
    {
        return this.value & 255;
    }

    public int GetSecondByte()
    {
        return (this.value >> 8) & 255;
    }

    public int GetThirdByte()
    {
        return (this.value >> 16) & 255;
    }

    internal PayloadKind GetKind()
    {
        // The mask is needed because >> on a negative int copies the sign bit, so 0x80000000 would
        // otherwise give -128 instead of 128.
        return (PayloadKind)((this.value >> 24) & 255);
    }

    private readonly int value;
}

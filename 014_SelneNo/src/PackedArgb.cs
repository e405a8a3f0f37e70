/// <summary>
/// Reads the three low bytes of a packed int as separate values and the top byte as a ColorKind.
/// </summary>
internal sealed class PackedArgb
{
    private int value;

    internal PackedArgb(int value)
    {
        this.value = value;
    }

    public int GetLowByte()
    {
        return this.value & 255;
    }

    public int GetMiddleLowByte()
    {
        return this.value >> 8 & 255;
    }

    public int GetMiddleHighByte()
    {
        return this.value >> 16 & 255;
    }

    internal ColorKind GetKind()
    {
        return (ColorKind)(this.value >> 24 & 255);
    }
}

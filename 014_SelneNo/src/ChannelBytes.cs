/// <summary>
/// Holds four independent byte values, each with its own getter and setter. Nothing validates them
/// or ties them together, and each is zero until set.
/// </summary>
internal sealed class ChannelBytes
{
    private byte first;
    private byte second;
    private byte third;
    private byte fourth;

    public byte GetFirstByte()
    {
        return this.first;
    }

    public void SetFirstByte(byte value)
    {
        this.first = value;
    }

    public byte GetSecondByte()
    {
        return this.second;
    }

    public void SetSecondByte(byte value)
    {
        this.second = value;
    }

    public byte GetThirdByte()
    {
        return this.third;
    }

    public void SetThirdByte(byte value)
    {
        this.third = value;
    }

    public byte GetFourthByte()
    {
        return this.fourth;
    }

    public void SetFourthByte(byte value)
    {
        this.fourth = value;
    }
}

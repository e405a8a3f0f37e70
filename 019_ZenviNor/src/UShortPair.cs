/// <summary>
/// Two ushort values set once by the internal constructor; with no setters they stay fixed
/// afterwards.
/// </summary>
internal sealed class UShortPair
{
    private ushort first;

    private ushort second;

    public ushort GetFirst()
    {
        return first;
    }

    public ushort GetSecond()
    {
        return second;
    }

    internal UShortPair(ushort first, ushort second)
    {
        this.first = first;
        this.second = second;
    }
}

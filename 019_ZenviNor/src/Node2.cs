/// <summary>
/// Pair of an unsigned and a signed 16-bit value, stored once through private setters in the
/// constructor and read back through the public getters.
/// </summary>
internal sealed class Node2
{
    private ushort first;
    private short second;

    public Node2(ushort first, short second)
    {
        SetFirst(first);
        SetSecond(second);
    }

    public ushort GetFirst()
    {
        return first;
    }
    
    private void SetFirst(ushort value)
    {
        first = value;
    }

    public short GetSecond()
    {
        return second;
    }

    private void SetSecond(short value)
    {
        second = value;
    }
}

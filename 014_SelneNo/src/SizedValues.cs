/// <summary>
/// Holds three values of different sizes (a byte, a short and a uint), each with a plain getter and
/// setter. The accessor names follow the type, not the field names.
/// </summary>
internal sealed class SizedValues
{
    private byte fillMode;
    private short startState;
    private uint endState;

    public byte GetByteValue()
    {
        return fillMode;
    }
    public void SetByteValue(byte value)
    {
        this.fillMode = value;
    }

    public short GetShortValue()
    {
        return startState;
    }
    public void SetShortValue(short value)
    {
        this.startState = value;
    }

    public uint GetUintValue()
    {
        return endState;
    }
    public void SetUintValue(uint value)
    {
        this.endState = value;
    }
}

/// <summary>
/// Holds three separate 16-bit values, each read and written through its own get and set method
/// pair, with no validation and no state shared between them.
/// </summary>
internal sealed class ShortTriplet2
{
    private short _firstValue;

    private short _secondValue;

    private short _thirdValue;

    public short GetFirstValue()
    {
        return _firstValue;
    }

    public void SetFirstValue(short value)
    {
        _firstValue = value;
    }

    public short GetSecondValue()
    {
        return _secondValue;
    }

    public void SetSecondValue(short value)
    {
        _secondValue = value;
    }

    public short GetThirdValue()
    {
        return _thirdValue;
    }

    public void SetThirdValue(short value)
    {
        _thirdValue = value;
    }
}

/// <summary>
/// Plain mutable record of three unsigned integers and a double ratio, each exposed through a
/// get/set property with no validation.
/// </summary>
internal sealed class PassInfo
{
    private uint _firstValue;
    private double _ratio;
    private uint _secondValue;
    private uint _thirdValue;

    public uint FirstValue
    {
        get => _firstValue;
        set => _firstValue = value;
    }

    public double Ratio
    {
        get => _ratio;
        set => _ratio = value;
    }

    public uint SecondValue
    {
        get => _secondValue;
        set => _secondValue = value;
    }

    public uint ThirdValue
    {
        get => _thirdValue;
        set => _thirdValue = value;
    }
}

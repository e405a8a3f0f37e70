/// <summary>
/// A whole-number value with a unit.
/// </summary>
internal sealed class UnitValue : UnsupportedDataReader
{
    private int value;
    private short unit;

    public UnitValue(int value, short unit) : base(unit)
    {
        this.value = value;
        this.unit = unit;
    }

    /// <summary>
    /// Looked up at index unit minus one, so units 1 to 20 are valid. Units 1 and 18 get an empty
    /// suffix, and any other unit throws IndexOutOfRangeException.
    /// </summary>
    protected static readonly string[] unitNames = new string[]
    {
        string.Empty,
        StringDecoder.DecodeString(312693312),
        StringDecoder.DecodeString(312695316),
        StringDecoder.DecodeString(312695341),
        StringDecoder.DecodeString(312695330),
        StringDecoder.DecodeString(312695355),
        StringDecoder.DecodeString(312695344),
        StringDecoder.DecodeString(312696265),
        StringDecoder.DecodeString(312696286),
        StringDecoder.DecodeString(312696279),
        StringDecoder.DecodeString(312696300),
        StringDecoder.DecodeString(312696290),
        StringDecoder.DecodeString(312696312),
        StringDecoder.DecodeString(312696207),
        StringDecoder.DecodeString(312696196),
        StringDecoder.DecodeString(312696220),
        StringDecoder.DecodeString(312696213),
        string.Empty,
        StringDecoder.DecodeString(312678155),
        StringDecoder.DecodeString(312678145)
    };

    public static UnitValue Create(int value, short unit)
    {
        return new UnitValue(value, unit);
    }

    public override float GetFloatValue(short unitType)
    {
        // Both getters ignore the requested unit type and return the stored number unconverted.
        return this.value;
    }

    public override int GetIntValue(short unitType)
    {
        return this.value;
    }

    public override string ToDisplayString()
    {
        // A value of 5 with unit 1 displays as "5" with no suffix.
        return this.value.ToString(ParseContext.FormatProvider) + unitNames[this.unit - 1];
    }

    public override void AssignText(string text)
    {
        // The value cannot be set from text; every call throws CodedException with code 15.
        throw new CodedException(15);
    }

    protected override bool IsEquivalentTo(ValueBase other)
    {
        UnitValue unitValue = other as UnitValue;
        if (unitValue == null)
        {
            return false;
        }

        if ((object)this == (object)unitValue)
        {
            return true;
        }

        // Two values are equal when both are UnitValue instances and their codes and stored
        // numbers are both equal.
        return this.GetCode().Equals(unitValue.GetCode()) && this.value.Equals(unitValue.value);
    }
}

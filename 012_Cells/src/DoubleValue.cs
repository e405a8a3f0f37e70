/// <summary>
/// Wraps one double as a CellValue5 of kind Number and returns it boxed, as a number, as text from
/// ColorCodec.ToText, or as an int cut toward zero (2.9 gives 2, -2.9 gives -2). Copying and
/// equality run the base steps first, then take or compare other.Number().
/// </summary>
internal sealed class DoubleValue : CellValue5
{
    internal double value;
    internal DoubleValue(double number)
    {
        value = number;
    }
    internal override object ObjectValue()
    {
        return value;
    }
    internal override string StringValue()
    {
        return ColorCodec.ToText(value);
    }
    internal override ValueKind6 ValueKind()
    {
        return ValueKind6.Number;
    }
    internal override double Number()
    {
        return value;
    }
    internal override int IntValue()
    {
        return (int)value;
    }
    internal override void CopyFrom(CellValue5 other)
    {
        base.CopyFrom(other);
        value = other.Number();
    }
    internal override bool EqualsValue(CellValue5 other)
    {
        if (base.EqualsValue(other))
        {
            return value == other.Number();
        }
        return false;
    }
}

/// <summary>
/// Style value holding either a none flag or an integer read from the value as a CssLength. None
/// applies only when the argument is the exact CssValueSet.aubt instance, compared by reference,
/// and the integer then stays 0.
/// </summary>
internal sealed class EncodedValue : StyleValueBase
{
    private bool isNone;

    private int rawValue;

    private EncodedValue(ValueCodeBase value)
        : base(value)
    {
        if ((object)value == (object)CssValues.CssValueSet.aubt)
        {
            this.isNone = true;
            return;
        }

        this.rawValue = (int)CssLength.Create(value).GetValue();
    }

    internal static EncodedValue Create(ValueCodeBase value)
    {
        return new EncodedValue(value);
    }

    public bool IsNone()
    {
        return this.isNone;
    }

    public int GetRawValue()
    {
        return this.rawValue;
    }
}

/// <summary>
/// Splits a style value into a start measure and an end measure. A list (code 2) supplies both, and
/// any other value is used for both.
/// </summary>
internal sealed class BoxValuePair : StyleValueBase {
    private CssMeasure start;

    private CssMeasure end;

    private BoxValuePair(ValueCodeBase value) : base(value)
    {
        if (value.GetCode() == 2)
        {
            ValueList list = (ValueList)GetValue();
            // A one-item list repeats its item, so a single length gives start equal to end.
            // Otherwise only the first two items are read.
            if (list.qjr() == 1)
            {
                start = end = CssLength.Create((ColorData)list[0]);
                return;
            }

            start = CssLength.Create((ColorData)list[0]);
            end = CssLength.Create((ColorData)list[1]);
        }
        else
        {
            start = end = CssLength.Create((ColorData)value);
        }
    }

    internal static BoxValuePair Create(ValueCodeBase value)
    {
        return new BoxValuePair(value);
    }

    public CssMeasure GetEndValue()
    {
        return end;
    }

    public CssMeasure GetStartValue()
    {
        return start;
    }
}

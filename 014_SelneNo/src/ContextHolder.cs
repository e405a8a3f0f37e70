/// <summary>
/// Holds a DoubleListHolder and an OptionalAttributes, each with a plain getter and setter. The
/// private object-typed accessors go through those same methods and cast on set, so a value of
/// another type throws InvalidCastException while null passes through.
/// </summary>
internal sealed class ContextHolder : ElementContainer
{
    private DoubleListHolder firstValue;

    public DoubleListHolder GetFirstValue()
    {
        ContextHolder v = this;
        return v.firstValue;
    }
    public void SetFirstValue(DoubleListHolder b)
    {
        firstValue = b;
    }

    private OptionalAttributes secondValue;

    public OptionalAttributes GetSecondValue()
    {
        ContextHolder v = this;
        return v.secondValue;
    }
    public void SetSecondValue(OptionalAttributes b)
    {
        secondValue = b;
    }

    private object GetFirstValueObject()
    {
        return GetFirstValue();
    }

    private void SetFirstValueObject(object val)
    {
        SetFirstValue((DoubleListHolder)val);
    }

    private object GetSecondValueObject()
    {
        return GetSecondValue();
    }

    private void SetSecondValueObject(object val)
    {
        SetSecondValue((OptionalAttributes)val);
    }
}

/// <summary>
/// Holds a single ParameterHolder; the private object-typed accessors cast to it, so storing any
/// other type throws InvalidCastException.
/// </summary>
internal sealed class ValueHolder2 : ElementContainer
{
    private ParameterHolder value;

    public ParameterHolder GetValue()
    {
        return value;
    }

    public void SetValue(ParameterHolder value)
    {
        this.value = value;
    }

    private object GetValueObject()
    {
        return GetValue();
    }

    private void SetValueObject(object value)
    {
        SetValue((ParameterHolder)value);
    }
}

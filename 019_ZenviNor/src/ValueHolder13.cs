/*
 * Stores one OptionalMetrics value. Its private object-typed accessors forward to the typed pair,
 * and passing a value of another type throws InvalidCastException.
 */
using ZenviNor;

internal sealed class ValueHolder13 : ComponentBase2
{
    private OptionalMetrics value;

    public OptionalMetrics GetValue()
    {
        return this.value;
    }

    public void SetValue(OptionalMetrics value)
    {
        this.value = value;
    }

    private object GetValueObject()
    {
        return this.GetValue();
    }

    private void SetValueObject(object value)
    {
        this.SetValue((OptionalMetrics)value);
    }
}

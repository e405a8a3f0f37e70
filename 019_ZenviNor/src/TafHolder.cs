/// <summary>
/// Holds one ValueSource value behind a public getter and setter.
/// </summary>
internal sealed class TafHolder : CounterBase
{
    private ValueSource value;

    public ValueSource GetValue()
    {
        return value;
    }

    public void SetValue(ValueSource value)
    {
        this.value = value;
    }
}

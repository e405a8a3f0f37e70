/// <summary>
/// Holds one int; the private boxed accessors route through GetValue and SetValue, and
/// SetBoxedValue's unboxing cast throws for anything but a boxed int.
/// </summary>
internal sealed class IntBackedProperty : ElementContainer
{
    private int value;

    public int GetValue()
    {
        return this.value;
    }

    public void SetValue(int value)
    {
        this.value = value;
    }

    private object GetBoxedValue()
    {
        return this.GetValue();
    }

    private void SetBoxedValue(object value)
    {
        this.SetValue((int)value);
    }
}

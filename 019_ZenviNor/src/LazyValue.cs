/// <summary>
/// Calls the producer on the first GetValue only, then keeps returning that result, even a null or
/// default one, without calling it again.
/// </summary>
internal sealed class LazyValue<T0>
{
    private Producer<T0> valueProvider;

    private T0 value;

    private bool hasValue;

    public LazyValue(Producer<T0> defaultValueProvider)
    {
        valueProvider = defaultValueProvider;
    }

    public T0 GetValue()
    {
        if (!hasValue)
        {
            value = valueProvider();
            hasValue = true;
        }

        return value;
    }
}

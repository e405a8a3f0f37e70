/// <summary>
/// Runs the producer on the first GetValue, then returns the cached result, null included.
/// </summary>
internal sealed class LazyValue2<T0>
{
	private Producer<T0> producer;

	private T0 value;

	private bool hasValue;

	public LazyValue2(Producer<T0> producer)
	{
		this.producer = producer;
	}

	public T0 GetValue()
	{
		if (!hasValue)
		{
			value = producer.Invoke();
			hasValue = true;
		}
		return value;
	}
}

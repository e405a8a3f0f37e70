/// <summary>
/// Holds a single value of type T. The boxed accessors cast and throw InvalidCastException for an
/// incompatible object.
/// </summary>
internal sealed class ValueHolder16<T> : ComponentBase2
{
	public T GetValue()
	{
		return this.value;
	}

	public void SetValue(T value)
	{
		this.value = value;
	}

	private object GetBoxedValue()
	{
		return this.GetValue();
	}

	private void SetBoxedValue(object value)
	{
		this.SetValue((T)value);
	}

	private T value;
}

/// <summary>
/// Holds a struct value with a set flag; GetValue, ToString and the implicit conversion to T ignore
/// the flag and use default(T) when unset, and that conversion throws on a null wrapper.
/// </summary>
internal sealed class OptionalValue<T> where T : struct
{
	public OptionalValue()
	{
		this.hasValue = false;
	}

	public OptionalValue(T value)
	{
		this.SetValue(value);
	}

	public T GetValue()
	{
		return this.value;
	}

	public void SetValue(T value)
	{
		this.value = value;
		this.hasValue = true;
	}

	public bool HasValue()
	{
		return this.hasValue;
	}

	public static implicit operator T(OptionalValue<T> optional)
	{
		return optional.GetValue();
	}

	public static implicit operator OptionalValue<T>(T value)
	{
		return new OptionalValue<T>(value);
	}

	public override string ToString()
	{
		return this.value.ToString();
	}

	private T value;

	private bool hasValue;
}

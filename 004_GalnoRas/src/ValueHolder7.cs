/// <summary>
/// Holds one object value for ValueWrapper. Merge overwrites this holder's target type and value
/// from another wrapper and returns this holder, while Clone returns a new holder sharing the same
/// value reference.
/// </summary>
internal sealed class ValueHolder7 : ValueWrapper
{
	private object value;

	public object GetValue8()
	{
		return value;
	}

	public void SetValue3(object newValue)
	{
		value = newValue;
	}

	public override object GetValue()
	{
		return GetValue8();
	}

	public override void SetValue(object newValue)
	{
		SetValue3(newValue);
	}

	public override ValueWrapper Merge(ValueWrapper other)
	{
		SetTargetType(other.GetTargetType());
		SetValue3(other.GetValue());
		return this;
	}

	public override ValueWrapper Clone()
	{
		ValueHolder7 copy = new ValueHolder7();
		copy.SetValue3(value);
		copy.SetTargetType(GetTargetType());
		return copy;
	}
}

/// <summary>
/// Holds a long option value; only the PropertyValueSource overload marks IsSet, while
/// SetValue(object) unboxes without marking it.
/// </summary>
[RegisteredOption]
internal sealed class Int64Option : OptionBase<long>
{
	public Int64Option(OptionContainer container)
	{
		Container = container;
	}

	public override void SetValue(PropertyValueSource source)
	{
		Value = source.ReadInt64();
		IsSet = true;
	}

	public override void SetValue(object value)
	{
		Value = (long)value;
	}

	internal override object GetBoxedValue()
	{
		return Value;
	}
}

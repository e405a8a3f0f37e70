/// <summary>
/// Wraps one float as a ResultBase of kind ValueKind5.Float; ToString formats it with a resource
/// format string under WeightedOwner.Culture.
/// </summary>
internal sealed class FloatValue10 : ResultBase
{
	private readonly float value;

	public FloatValue10(float number)
		: base(ValueKind5.Float)
	{
		value = number;
	}

	public float GetValue()
	{
		return value;
	}

	public override string ToString()
	{
		return string.Format(WeightedOwner.Culture, ResourceStrings2.GetString(-923578519), GetValue());
	}
}

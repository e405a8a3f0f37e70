/// <summary>
/// Result that holds one float tagged with the Float kind; ToString formats it with a shared
/// culture and a format string taken from resources.
/// </summary>
internal sealed class FloatParameter2 : ResultBase
{
	private readonly float _value;

	public FloatParameter2(float radius) : base(ValueKind5.Float)
	{
		_value = radius;
	}

	public float GetFloatValue()
	{
		return _value;
	}

	public override string ToString()
	{
		return string.Format(WeightedOwner.Culture, ResourceStrings2.GetString(-923582347), new object[]
		{
			_value
		});
	}
}

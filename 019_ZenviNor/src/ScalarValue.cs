/*
 * Holds a float tagged as ValueKind5.Scalar and formats it for display with WeightedOwner.Culture
 * and a resource format string.
 */
using System.Globalization;

internal sealed class ScalarValue : ResultBase
{
	private readonly float _value;

	public ScalarValue(float value)
		: base(ValueKind5.Scalar)
	{
		_value = value;
	}

	public float GetValue()
	{
		return _value;
	}

	public override string ToString()
	{
		CultureInfo culture = WeightedOwner.Culture;
		string format = ResourceStrings2.GetString(-923582309);
		return string.Format(culture, format, _value);
	}
}

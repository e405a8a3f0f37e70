/*
 * Immutable float item tagged IFDIT_UNSIGNED. Its ToString formats the value with
 * SizedStyleKey.Culture instead of the current culture.
 */
#region Classes

internal sealed class MeasuredValue : ItemBase
{
	private readonly float measuredValue;

	public MeasuredValue(float value)
		: base(PrimitiveKind.IFDIT_UNSIGNED)
	{
		this.measuredValue = value;
	}

	public float GetValue()
	{
		return measuredValue;
	}

	public override string ToString()
	{
		return string.Format(SizedStyleKey.Culture, StringDecoder.DecodeString(312638069), this.measuredValue);
	}
}
#endregion

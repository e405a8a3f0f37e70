/// <summary>
/// Immutable Float item; ToString formats the value with a decoded format string under
/// SizedStyleKey.Culture.
/// </summary>
internal sealed class FloatLiteral : ItemBase
{
	private readonly float number;

	public FloatLiteral(float value)
		: base(PrimitiveKind.Float)
	{
		number = value;
	}

	public float GetValue()
	{
		return number;
	}

	public override string ToString()
	{
		return string.Format(SizedStyleKey.Culture, StringDecoder.DecodeString(312638385), GetValue());
	}
}

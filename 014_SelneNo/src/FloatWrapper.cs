/// <summary>
/// Wraps an immutable float as a Float-kind item and formats it with a decoded format string under
/// the SizedStyleKey culture.
/// </summary>
internal sealed class FloatWrapper : ItemBase
{
	private readonly float _value;

	public FloatWrapper(float value) : base(PrimitiveKind.Float)
	{
		_value = value;
	}

	public float GetValue()
	{
		return _value;
	}

	public override string ToString()
	{
		return string.Format(SizedStyleKey.Culture, StringDecoder.DecodeString(312638259), GetValue());
	}
}

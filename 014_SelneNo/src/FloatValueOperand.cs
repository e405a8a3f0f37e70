/// <summary>
/// Wraps an immutable float tagged as a float primitive. ToString formats it with a decoded pattern
/// under SizedStyleKey.Culture, not under the thread's current culture.
/// </summary>
internal sealed class FloatValueOperand : ItemBase
{
	private readonly float value;
	public FloatValueOperand(float value): base(PrimitiveKind.Float)
	{
		this.value = value;
	}
	public float GetFloatValue()
	{
		return this.value;
	}
	public override string ToString()
	{
		global::System.Globalization.CultureInfo culture = SizedStyleKey.Culture;
		string format = StringDecoder.DecodeString(312638086);
		return string.Format(culture, format, this.value);
	}
}

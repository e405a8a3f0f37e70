/// <summary>
/// Holds one float fixed at construction, tagged ValueKind2.Float, and formats it with
/// CssMeasure.NumberFormat and a format string from StringTable.
/// </summary>
internal sealed class FloatToken : ResourceHolder
{
	private readonly float value;

	public FloatToken(float value)
		: base(ValueKind2.Float)
	{
		this.value = value;
	}

	public float GetValue()
	{
		return value;
	}

	public override string ToString()
	{
		return string.Format(CssMeasure.NumberFormat, StringTable.GetString(1523000996), value);
	}
}

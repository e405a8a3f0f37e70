/// <summary>
/// Holds a short option value from an OptionSource; SetValue(object) unboxes, so a boxed int throws
/// InvalidCastException.
/// </summary>
[Marker]
internal sealed class ShortPropertyValue : OptionBase<short>
{
	public ShortPropertyValue(OptionSource source)
	{
		arqk = source;
	}

	public override void SetValue(IValueReader reader)
	{
		Value = reader.__nc852bc09cf10a3d3c8532a20();
	}

	public override void SetValue(object value)
	{
		Value = (short)value;
	}

	internal override object GetBoxedValue()
	{
		return Value;
	}
}

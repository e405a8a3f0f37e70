/// <summary>
/// Holds one ushort that callers read with GetValue and replace with SetValue.
/// </summary>
internal sealed class ShortHolder : ShapeRecord5
{
	private ushort _value;

	internal ushort GetValue()
	{
		return _value;
	}

	internal void SetValue(ushort value)
	{
		_value = value;
	}
}

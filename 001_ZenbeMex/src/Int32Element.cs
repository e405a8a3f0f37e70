/// <summary>
/// Элемент, хранящий значение типа int.
/// </summary>
internal sealed class Int32Element : RecordParser4
{
	private int _value;

	public Int32Element()
	{
	}

	/// <summary>
	/// Reads the value from the parameters once, when the element is created.
	/// </summary>
	protected override void OnCreated()
	{
		SetValue(GetParameters().ReadInt32());
	}

	public int GetValue()
	{
		return _value;
	}

	private void SetValue(int value)
	{
		_value = value;
	}
}

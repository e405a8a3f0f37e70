/// <summary>
/// Holds one int, and SetBoxedValue throws unless it is given a boxed int.
/// </summary>
internal sealed class CounterState : ComponentBase2
{
	private int value;

	public int GetValue()
	{
		return value;
	}

	public void SetValue(int value)
	{
		this.value = value;
	}

	private object GetBoxedValue()
	{
		return GetValue();
	}

	private void SetBoxedValue(object value)
	{
		SetValue((int)value);
	}
}

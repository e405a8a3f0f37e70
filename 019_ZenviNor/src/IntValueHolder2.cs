/// <summary>
/// Holds one int that GetValue returns and SetValue overwrites.
/// </summary>
internal sealed class IntValueHolder2 : CounterBase
{
	private int value;

	public int GetValue()
	{
		return value;
	}

	public void SetValue(int newValue)
	{
		value = newValue;
	}
}

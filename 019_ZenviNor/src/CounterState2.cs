/// <summary>
/// Holds one integer value with plain get and set access.
/// </summary>
internal sealed class CounterState2 : IdHolderBase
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
}

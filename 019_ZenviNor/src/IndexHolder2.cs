/// <summary>
/// Holds one mutable int; the constructor stores its argument through SetValue.
/// </summary>
internal sealed class IndexHolder2 : HolderBase
{
	private int value;

	public IndexHolder2(int initialValue)
	{
		SetValue(initialValue);
	}

	public int GetValue()
	{
		return value;
	}

	public void SetValue(int newValue)
	{
		value = newValue;
	}
}

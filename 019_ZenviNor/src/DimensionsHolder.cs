/// <summary>
/// Holds two integers behind get and set pairs with no checks, so zero, negative or any other value
/// is stored unchanged.
/// </summary>
internal sealed class DimensionsHolder : ContextBase
{
	private int firstValue;

	private int secondValue;

	public int GetFirstValue()
	{
		return firstValue;
	}

	public void SetFirstValue(int value)
	{
		firstValue = value;
	}

	public int GetSecondValue()
	{
		return secondValue;
	}

	public void SetSecondValue(int value)
	{
		secondValue = value;
	}
}

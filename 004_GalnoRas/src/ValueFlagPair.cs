/// <summary>
/// Immutable pair of a boolean flag and an integer value, set at construction.
/// </summary>
internal sealed class ValueFlagPair
{
	private readonly bool flag;

	private readonly int value;

	public ValueFlagPair(bool flagValue, int itemValue)
	{
		flag = flagValue;
		value = itemValue;
	}

	public bool GetFlag()
	{
		return flag;
	}

	public int GetValue()
	{
		return value;
	}
}

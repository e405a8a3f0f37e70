/// <summary>
/// Keeps one integer value, zero until set.
/// </summary>
internal sealed class IndexSetting : IdHolderBase
{
	private int value;

	public int GetValue()
	{
		return this.value;
	}

	public void SetValue(int newValue)
	{
		value = newValue;
	}
}

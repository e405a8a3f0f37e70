/// <summary>
/// Holds one mutable int value; the constructor stores its argument through SetValue.
/// </summary>
internal sealed class CacheEntry
{
	private int value;

	public CacheEntry(int value)
	{
		SetValue(value);
	}

	#region Public Methods

	public int GetValue()
	{
		return value;
	}

	public void SetValue(int value)
	{
		this.value = value;
	}

	#endregion
}

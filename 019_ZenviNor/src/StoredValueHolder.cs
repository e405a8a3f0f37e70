/// <summary>
/// Draw option that carries one integer, set at construction and changeable later.
/// </summary>
internal sealed class StoredValueHolder : IDrawOptions
{
	private int storedValue;

	public StoredValueHolder(int dlat)
	{
		SetStoredValue(dlat);
	}

	public int GetStoredValue()
	{
		return storedValue;
	}

	public void SetStoredValue(int value)
	{
		storedValue = value;
	}
}

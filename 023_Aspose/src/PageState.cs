/// <summary>
/// Plain mutable holder pairing a name with a StoreHandle; both start null and are set
/// independently.
/// </summary>
internal sealed class PageState
{
	private StoreHandle store;

	private string name;

	public PageState()
	{
	}

	public string GetName()
	{
		return name;
	}

	public void SetName(string value)
	{
		name = value;
	}

	public StoreHandle GetStore()
	{
		return store;
	}

	public void SetStore(StoreHandle value)
	{
		store = value;
	}
}

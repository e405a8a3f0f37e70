/// <summary>
/// Mutable record of a resource's name, description, order and kind. The constructor sets all four,
/// and each setter replaces its value without any checks, so null text or any order number is
/// stored as given.
/// </summary>
internal sealed class ResourceEntry
{
	private ResourceKind kind;

	private int order;

	private string name;

	private string description;

	public ResourceEntry(string name, string description, int order, ResourceKind kind)
	{
		this.name = name;
		this.description = description;
		this.order = order;
		this.kind = kind;
	}

	public string GetName()
	{
		return name;
	}

	public void SetName(string value)
	{
		name = value;
	}

	public string GetDescription()
	{
		return description;
	}

	public void SetDescription(string value)
	{
		description = value;
	}

	public int GetOrder()
	{
		return order;
	}

	public void SetOrder(int value)
	{
		order = value;
	}

	public ResourceKind GetKind()
	{
		return kind;
	}

	public void SetKind(ResourceKind value)
	{
		kind = value;
	}
}

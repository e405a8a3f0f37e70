/// <summary>
/// Pairs an owner format object with an optional payload and name; the owner-only constructor
/// leaves both null, so HasPayload gives false and GetName gives an empty string.
/// </summary>
internal sealed class HandleInfo
{
	private CellFormat7 owner;

	private object payload;

	private string name;

	public HandleInfo(CellFormat7 owner, object payload, string name)
	{
		this.owner = owner;
		this.payload = payload;
		this.name = name;
	}

	public HandleInfo(CellFormat7 owner)
	{
		this.owner = owner;
	}

	public bool HasPayload()
	{
		return payload != null;
	}

	public string GetName()
	{
		if (name != null)
		{
			return name;
		}
		return string.Empty;
	}

	public CellFormat7 GetOwner()
	{
		return owner;
	}

	public object GetPayload()
	{
		return payload;
	}
}

/// <summary>
/// Holds a changeable numeric id and owner, which start at 0 and null.
/// </summary>
internal sealed class ResourceRef
{
	private long id;

	private ResourceOwner owner;

	public ResourceRef()
	{
	}

	public long GetId()
	{
		return id;
	}

	public void SetId(long value)
	{
		id = value;
	}

	public ResourceOwner GetOwner()
	{
		return owner;
	}

	public void SetOwner(ResourceOwner value)
	{
		owner = value;
	}
}

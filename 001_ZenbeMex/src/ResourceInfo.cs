/// <summary>
/// Immutable record of a resource name plus primary and embedded flags, set by the constructor and
/// read through getters.
/// </summary>
internal sealed class ResourceInfo
{
	private readonly string name;
	private readonly bool isPrimary;
	private readonly bool isEmbedded;

	public ResourceInfo(string name, bool isPrimary, bool isEmbedded)
	{
		this.name = name;
		this.isPrimary = isPrimary;
		this.isEmbedded = isEmbedded;
	}

	public string GetName()
	{
		return name;
	}

	public bool GetIsPrimary()
	{
		return isPrimary;
	}

	public bool GetIsEmbedded()
	{
		return isEmbedded;
	}
}

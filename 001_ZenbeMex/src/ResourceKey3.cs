/// <summary>
/// Immutable pair of a name and a ListEntryKind, both set once in the constructor and exposed
/// through getters.
/// </summary>
internal sealed class ResourceKey3
{
	private readonly string name;
	private readonly ListEntryKind provider;
	internal ResourceKey3(string name, ListEntryKind provider)
	{
		this.name = name;
		this.provider = provider;
	}
	internal string GetName()
	{
		return name;
	}
	internal ListEntryKind GetProvider()
	{
		return provider;
	}
}

/// <summary>
/// A concrete, sealed KnownNamesRegistry that adds no members.
/// </summary>
internal sealed class ResourceStub : KnownNamesRegistry
{
	public ResourceStub(){}
}

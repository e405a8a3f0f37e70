/// <summary>
/// Sealed CommandNodeBase subclass with only an empty public constructor.
/// </summary>
internal sealed class ResourceStub : CommandNodeBase
{
	public ResourceStub()
	{
	}
}

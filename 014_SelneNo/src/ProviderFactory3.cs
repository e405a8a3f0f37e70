/// <summary>
/// Provider whose GetBuilder returns a new MaterialCatalog on every call.
/// </summary>
[Tag]
internal sealed class ProviderFactory3 : IBuilderProvider
{
	public EntityWithChildren GetBuilder()
	{
		return new MaterialCatalog();
	}
}

/// <summary>
/// Provider whose GetBuilder returns a new RenderContext5 on every call.
/// </summary>
[TagAttribute]
internal sealed class HujProvider : IBuilderProvider
{
	public EntityWithChildren GetBuilder()
	{
		return new RenderContext5();
	}
}

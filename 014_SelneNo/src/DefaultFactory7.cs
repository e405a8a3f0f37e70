/// <summary>
/// Provider whose GetBuilder returns a new RenderSettings2 on every call.
/// </summary>
[Tag]
internal sealed class DefaultFactory7 : IBuilderProvider
{
	public EntityWithChildren GetBuilder()
	{
		return new RenderSettings2();
	}
}

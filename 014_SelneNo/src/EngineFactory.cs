/// <summary>
/// Supplies a new ImageSettings2 instance as the builder on every request.
/// </summary>
[Tag]
internal sealed class EngineFactory : IBuilderProvider
{
	public EntityWithChildren GetBuilder()
	{
		return new ImageSettings2();
	}
}

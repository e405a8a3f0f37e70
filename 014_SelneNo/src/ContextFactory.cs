/*
 * GetBuilder returns a new ViewHost on every call; no state is kept.
 */
#pragma warning disable
[Tag]
sealed class ContextFactory : IBuilderProvider
{
	public EntityWithChildren GetBuilder()
	{
		return new ViewHost();
	}
}

/// <summary>
/// Supplies builders by returning a new ProfileSet on each GetBuilder call.
/// </summary>
[Tag]
internal sealed class ObjectFactory : IBuilderProvider
{
	public EntityWithChildren GetBuilder()
	{
		return new ProfileSet();
	}
}

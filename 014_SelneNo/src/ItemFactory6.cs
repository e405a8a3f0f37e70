/// <summary>
/// Builder provider returning a fresh BlockMoveAction on every GetBuilder call.
/// </summary>
[Tag]
internal sealed class ItemFactory6 : IBuilderProvider
{
	public EntityWithChildren GetBuilder()
	{
		return new BlockMoveAction();
	}
}
